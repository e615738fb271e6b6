-- Bosses (ids hard-coded in World): base_attack is the damage of one bite.
return {
  { key = "16", base_attack = "50" },
  { key = "61", base_attack = "80" },
  { key = "63", base_attack = "80" },
  { key = "64", base_attack = "100" },
}

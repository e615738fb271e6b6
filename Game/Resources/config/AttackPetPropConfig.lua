-- Attack pet (fishdetailtype 5): attack is the damage of one hit on a boss.
return {
  { key = "25", base_time = "60", grow_time = "6", base_attack = "20", grow_attack = "2" },
}

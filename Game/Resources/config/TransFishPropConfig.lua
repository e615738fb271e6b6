-- Trans fish (fishdetailtype 3): coinTime is the coin multiplier in tenths.
return {
  { key = "4", base_time = "60", grow_time = "6", base_hp = "120", grow_hp = "10", base_coinTime = "15", grow_coinTime = "1",
    base_cost = "2", grow_cost = "0", base_meatAddHealth = "40", grow_meatAddHealth = "4" },
}

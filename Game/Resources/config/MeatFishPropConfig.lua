-- Meat fish (fishdetailtype 2): as the gold fish, without meatAddHealth.
return {
  { key = "2", base_time = "60", grow_time = "6", base_hp = "150", grow_hp = "15", base_coin = "20", grow_coin = "2",
    base_producetime = "30", grow_producetime = "1", base_cost = "3", grow_cost = "0" },
}

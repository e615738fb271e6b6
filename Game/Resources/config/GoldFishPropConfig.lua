-- Gold fish (ShopFishConfig fishdetailtype 1). Level N needs base_time + grow_time * N^3 seconds;
-- stats are base + grow * level, the produce time (s) is base - grow * level (positive up to level 10).
local function row(id)
  return { key = id, base_time = "60", grow_time = "6", base_hp = "100", grow_hp = "10", base_coin = "5", grow_coin = "1",
    base_producetime = "20", grow_producetime = "1", base_cost = "2", grow_cost = "0", base_meatAddHealth = "30", grow_meatAddHealth = "3" }
end
return { row("1"), row("3") }

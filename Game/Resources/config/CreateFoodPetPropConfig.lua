-- Create-food pet (fishdetailtype 7): drops food foodidx (a FoodPropConfig key) every base - grow * level s.
return {
  { key = "27", base_time = "60", grow_time = "6", base_producetime = "20", grow_producetime = "1", foodidx = "1" },
}

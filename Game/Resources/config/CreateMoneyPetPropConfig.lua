-- Money pet (fishdetailtype 8): drops a coin worth base + grow * level every base - grow * level s.
return {
  { key = "28", base_time = "60", grow_time = "6", base_coin = "10", grow_coin = "2", base_producetime = "30", grow_producetime = "1" },
}

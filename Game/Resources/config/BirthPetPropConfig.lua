-- Birth pet (fishdetailtype 6): producetime is the birth interval (s), base - grow * level.
return {
  { key = "26", base_time = "60", grow_time = "6", base_producetime = "60", grow_producetime = "2" },
}

-- Food fish (fishdetailtype 4): the health it gives a meat fish that eats it.
return {
  { key = "5", base_meatAddHealth = "30", grow_meatAddHealth = "3" },
}

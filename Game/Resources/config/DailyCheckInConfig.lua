-- Daily check-in days 1..30: rewardtype "1" a fish shown, "2" a pet (fishId) unlocked, "3" coins, "4" diamonds.
local t = {}
for i = 1, 30 do
  local r = { key = tostring(i), rewardtype = "3", fishId = "", amount = "100" }
  if i == 7 then r.rewardtype, r.fishId, r.amount = "1", "3", "1"
  elseif i % 10 == 0 then r.rewardtype, r.fishId, r.amount = "2", "28", "1"
  elseif i % 5 == 0 then r.rewardtype, r.amount = "4", "50" end
  t[i] = r
end
return t

-- Food pellets 1..5: foodvalue is the health a pellet gives, foodcost its price in coins.
local t = {}
for i = 1, 5 do
  t[i] = { key = tostring(i), id = tostring(i), foodvalue = tostring(10 + 10 * i), foodcost = tostring(5 * i) }
end
return t

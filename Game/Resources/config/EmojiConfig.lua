-- Chat emoji 1..60: name goes into the message as [name].
local t = {}
for i = 1, 60 do
  t[i] = { key = tostring(i), name = "表情" .. i }
end
return t

-- Provinces 1..37 (the register dropdown index + 1 is the id).
local names = { "北京", "天津", "河北", "山西", "内蒙古", "辽宁", "吉林", "黑龙江", "上海", "江苏", "浙江", "安徽",
  "福建", "江西", "山东", "河南", "湖北", "湖南", "广东", "广西", "海南", "重庆", "四川", "贵州", "云南", "西藏",
  "陕西", "甘肃", "青海", "宁夏", "新疆", "香港", "澳门", "台湾" }
local t = {}
for i = 1, 37 do
  t[i] = { key = tostring(i), name = names[i] or ("地区" .. i) }
end
return t

-- Shop: fishtype "1" fish, "2" pets; fishdetailtype 1 gold, 2 meat, 3 trans, 4 food fish, 5 attack,
-- 6 birth, 7 create-food, 8 money, 9 pick-up pet. coin is shown on the top bar, birthprice charged
-- there; dimond unlocks in the shop, after the fish named by require ("" for none).
local function row(id, fishtype, detail, name, coin, dimond, require, des)
  return { key = id, id = id, fishtype = fishtype, fishdetailtype = detail, fishname = name, coin = coin,
    birthprice = coin, dimond = dimond, require = require, des = des, fishdes = des }
end
return {
  row("1", "1", "1", "金鱼", "100", "20", "", "会吐金币的小鱼"),
  row("2", "1", "2", "食人鱼", "200", "50", "", "吃小鱼的鱼"),
  row("3", "1", "1", "孔雀鱼", "50", "0", "", "最常见的小鱼"),
  row("4", "1", "3", "变色鱼", "300", "80", "2", "让金币变多"),
  row("5", "1", "4", "小虾", "80", "30", "", "食人鱼的食物"),
  row("25", "2", "5", "剑鱼", "500", "100", "", "攻击怪兽"),
  row("26", "2", "6", "鱼妈妈", "400", "100", "", "生小虾"),
  row("27", "2", "7", "海螺", "300", "80", "", "吐饲料"),
  row("28", "2", "8", "贝壳", "300", "80", "", "产金币"),
  row("29", "2", "9", "海星", "100", "0", "", "捡金币"),
}

CREATE TABLE HonorShop (id INTEGER PRIMARY KEY, "goodsType" INTEGER, "name" TEXT, "pic" TEXT, "objectFrame" TEXT);
INSERT INTO HonorShop (id, "goodsType", "name", "pic", "objectFrame") VALUES (1, 1, '金币', 'icon_gold', 'frame_1');
INSERT INTO HonorShop (id, "goodsType", "name", "pic", "objectFrame") VALUES (2, 2, '钻石', 'icon_diamond', 'frame_2');
INSERT INTO HonorShop (id, "goodsType", "name", "pic", "objectFrame") VALUES (3, 4, '进阶石', 'item_3002', 'frame_3');
INSERT INTO HonorShop (id, "goodsType", "name", "pic", "objectFrame") VALUES (4, 3, 'M4A1', 'weapon_1302', 'frame_4');

CREATE TABLE Exchange (id INTEGER PRIMARY KEY, "itemId" INTEGER, "maxNum" INTEGER, "cost" INTEGER, "reward" INTEGER);
INSERT INTO Exchange (id, "itemId", "maxNum", "cost", "reward") VALUES (1, 2301, 5, 60001, 193001);
INSERT INTO Exchange (id, "itemId", "maxNum", "cost", "reward") VALUES (2, 2302, 3, 60002, 193002);
INSERT INTO Exchange (id, "itemId", "maxNum", "cost", "reward") VALUES (3, 2303, 1, 60003, 193003);

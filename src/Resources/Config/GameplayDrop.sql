CREATE TABLE GameplayDrop (id INTEGER PRIMARY KEY, "type" INTEGER, "type1" INTEGER, "id1" TEXT, "maxNum" INTEGER, "probability" INTEGER, "time" REAL, "exist" INTEGER);
INSERT INTO GameplayDrop (id, "type", "type1", "id1", "maxNum", "probability", "time", "exist") VALUES (1, 3, 1, '1101001,1201001,1301001,1401001', 3, 50, 30.0, 1);
INSERT INTO GameplayDrop (id, "type", "type1", "id1", "maxNum", "probability", "time", "exist") VALUES (2, 4, 2, '1001,1002,8001', 3, 50, 60.0, 1);
INSERT INTO GameplayDrop (id, "type", "type1", "id1", "maxNum", "probability", "time", "exist") VALUES (3, 1, 1, '1', 3, 50, 30.0, 1);

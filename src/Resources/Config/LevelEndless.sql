CREATE TABLE LevelEndless (id INTEGER PRIMARY KEY, "levelId" INTEGER, "wave" INTEGER, "round" INTEGER, "enemyNumber" INTEGER, "enemy" TEXT, "birthPoint" INTEGER, "spawnDelay" REAL, "gunId" INTEGER);
INSERT INTO LevelEndless (id, "levelId", "wave", "round", "enemyNumber", "enemy", "birthPoint", "spawnDelay", "gunId") VALUES (1, 210301, 1, 1, 2, '100001,100002,100003', 1, 0.0, 0);
INSERT INTO LevelEndless (id, "levelId", "wave", "round", "enemyNumber", "enemy", "birthPoint", "spawnDelay", "gunId") VALUES (2, 210301, 1, 2, 2, '100001,100002,100003', 2, 1.0, 0);
INSERT INTO LevelEndless (id, "levelId", "wave", "round", "enemyNumber", "enemy", "birthPoint", "spawnDelay", "gunId") VALUES (3, 210301, 2, 1, 2, '100001,100002,100003', 1, 0.0, 1101001);
INSERT INTO LevelEndless (id, "levelId", "wave", "round", "enemyNumber", "enemy", "birthPoint", "spawnDelay", "gunId") VALUES (4, 210301, 2, 2, 2, '100001,100002,100003', 2, 1.0, 1101001);
INSERT INTO LevelEndless (id, "levelId", "wave", "round", "enemyNumber", "enemy", "birthPoint", "spawnDelay", "gunId") VALUES (5, 210301, 3, 1, 2, '100001,100002,100003', 1, 0.0, 1101001);
INSERT INTO LevelEndless (id, "levelId", "wave", "round", "enemyNumber", "enemy", "birthPoint", "spawnDelay", "gunId") VALUES (6, 210301, 3, 2, 2, '100001,100002,100003', 2, 1.0, 1101001);

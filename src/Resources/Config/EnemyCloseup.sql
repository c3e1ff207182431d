CREATE TABLE EnemyCloseup (id INTEGER PRIMARY KEY, "type" TEXT, "name" TEXT, "enemyDesc" TEXT);
INSERT INTO EnemyCloseup (id, "type", "name", "enemyDesc") VALUES (100002, 'branch', '重甲兵', '护甲厚重，用爆炸物对付他。');
INSERT INTO EnemyCloseup (id, "type", "name", "enemyDesc") VALUES (100003, 'branch', '狙击手', '远距离致命，尽快接近。');

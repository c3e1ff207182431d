CREATE TABLE TipsData (id INTEGER PRIMARY KEY, "content" TEXT);
INSERT INTO TipsData (id, "content") VALUES (1, '爆头可以造成双倍伤害。');
INSERT INTO TipsData (id, "content") VALUES (2, '进阶武器可以大幅提升战斗力。');
INSERT INTO TipsData (id, "content") VALUES (3, '逃生模式中记得拾取空投。');

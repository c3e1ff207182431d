CREATE TABLE PVPGradReward (id INTEGER PRIMARY KEY, "pointDown" INTEGER, "reward" INTEGER, "gradName" TEXT, "gradIcon" TEXT);
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (1, 0, 191001, '青铜', 'grad_1');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (2, 301, 191002, '白银', 'grad_2');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (3, 701, 191003, '黄金', 'grad_3');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (4, 1201, 191004, '铂金', 'grad_4');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (5, 1951, 191005, '钻石', 'grad_5');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (6, 2201, 191006, '王者', 'grad_6');

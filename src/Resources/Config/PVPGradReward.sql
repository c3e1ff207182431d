CREATE TABLE PVPGradReward (id INTEGER PRIMARY KEY, "pointDown" INTEGER, "reward" INTEGER, "gradName" TEXT, "gradIcon" TEXT);
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (1, 0, 191001, '青铜', 'grad_1');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (2, 1000, 191002, '白银', 'grad_2');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (3, 2000, 191003, '黄金', 'grad_3');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (4, 3000, 191004, '铂金', 'grad_4');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (5, 4000, 191005, '钻石', 'grad_5');
INSERT INTO PVPGradReward (id, "pointDown", "reward", "gradName", "gradIcon") VALUES (6, 5000, 191006, '王者', 'grad_6');

CREATE TABLE PVPGrad (id INTEGER PRIMARY KEY, "pointDown" INTEGER, "pointUp" INTEGER, "gradName" TEXT, "gradIcon" TEXT);
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (1, 0, 999, '青铜', 'grad_1');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (2, 1000, 1999, '白银', 'grad_2');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (3, 2000, 2999, '黄金', 'grad_3');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (4, 3000, 3999, '铂金', 'grad_4');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (5, 4000, 4999, '钻石', 'grad_5');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (6, 5000, -1, '王者', 'grad_6');

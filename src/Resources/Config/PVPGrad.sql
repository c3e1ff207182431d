CREATE TABLE PVPGrad (id INTEGER PRIMARY KEY, "pointDown" INTEGER, "pointUp" INTEGER, "gradName" TEXT, "gradIcon" TEXT);
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (1, 0, 300, '青铜', 'grad_1');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (2, 301, 700, '白银', 'grad_2');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (3, 701, 1200, '黄金', 'grad_3');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (4, 1201, 1950, '铂金', 'grad_4');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (5, 1951, 2200, '钻石', 'grad_5');
INSERT INTO PVPGrad (id, "pointDown", "pointUp", "gradName", "gradIcon") VALUES (6, 2201, -1, '王者', 'grad_6');

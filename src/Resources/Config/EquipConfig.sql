CREATE TABLE EquipConfig (id INTEGER PRIMARY KEY, "type" INTEGER, "level" INTEGER);
INSERT INTO EquipConfig (id, "type", "level") VALUES (1, 1, 1);
INSERT INTO EquipConfig (id, "type", "level") VALUES (2, 1, 2);
INSERT INTO EquipConfig (id, "type", "level") VALUES (3, 2, 1);
INSERT INTO EquipConfig (id, "type", "level") VALUES (4, 2, 2);
INSERT INTO EquipConfig (id, "type", "level") VALUES (5, 1, 2);

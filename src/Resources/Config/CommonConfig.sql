CREATE TABLE CommonConfig (id INTEGER PRIMARY KEY, "param1" TEXT);
INSERT INTO CommonConfig (id, "param1") VALUES (1, '3');

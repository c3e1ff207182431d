CREATE TABLE AccountInfo (id INTEGER PRIMARY KEY, "guide" INTEGER);
INSERT INTO AccountInfo (id, "guide") VALUES (1, 1);

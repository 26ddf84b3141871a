-- DB\IISDB.db: the virtual directories the tool made (PubClass/IIS_List.cs); run-tool.sh makes the file from this
CREATE TABLE IF NOT EXISTS IIS_List (Nub INTEGER PRIMARY KEY AUTOINCREMENT, ServerIP TEXT, Path TEXT, VirtualName TEXT,
  Remark TEXT, object1 TEXT, object2 TEXT, object3 TEXT, object4 TEXT);

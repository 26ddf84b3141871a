-- SystemConfig\AppDataModel.DB: edition types and the ERP editions an account set can join (read by Frm_AddZT
-- through SetIntercalate.GetListData/GetTypeListData); run-tool.sh makes the file from this
CREATE TABLE IF NOT EXISTS EditionType (Num TEXT, Sort TEXT, UserCode TEXT, FullName TEXT, Deleted INTEGER DEFAULT 0,
  Say TEXT, COMMENT TEXT);
CREATE TABLE IF NOT EXISTS EditionList (Num TEXT, Sort TEXT, Name TEXT, TypeNum TEXT, Edition TEXT, FullName TEXT,
  DBVer TEXT, Deleted INTEGER DEFAULT 0, hide INTEGER DEFAULT 0, Say TEXT, xu INTEGER, COMMENT TEXT);
INSERT INTO EditionType (Num, Sort, UserCode, FullName, Deleted) VALUES ('1', '1', 'FZ', '服装', 0);
INSERT INTO EditionList (Num, Sort, Name, TypeNum, Edition, FullName, DBVer, Deleted, hide, xu)
  VALUES ('1', '1', 'FZNetII66', '1', 'FZNetII66', '服装 NetII 6.6', '6.6', 0, 0, 1),
         ('2', '1', 'FZSIIV54', '1', 'FZSIIV54', '服装 SII V5.4', '5.4', 0, 0, 2);

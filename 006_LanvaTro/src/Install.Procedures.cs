/*
 * Sets up the application's database during install: it resets rights for the super user 00000,
 * loads stored procedure scripts from the SqlProcedure folder, records the edition type, seeds
 * users, user limits and product images, and adds registration tables and columns.
 * InstallProcedureUpdateSysData writes the version values first, runs the common scripts before
 * the edition's own subfolder, and then calls the price-update procedure. It relies on
 * CreateSqlProcedure's repeated passes to retry scripts that failed. The registration part finds a
 * reachable time server through isping and GetDate, then stores a row in Belrator_Data keyed by
 * the Virtual name, which GetALl and IfReExistData later look up. Most SQL is built by string
 * concatenation, with SqlQuote doubling single quotes in the caller-supplied values it wraps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Maticsoft.DBUtility;
using System.Management;
using LanvaTro;
using System.Xml;
using System.Security.Cryptography;
using Wlgj.DBUtility;

namespace LanvaTro
{
    public partial class Install
    {
        #region 系统权限初始化SQL 语句拼接功能
        /// <summary>
        /// 系统权限初始化SQL 语句拼接功能
        /// </summary>
        /// <param name="EditionName"></param>
        public void InstallBase(string EditionName)
        {

            // The id whose rights are reset; every statement below uses it as Etypeid, LoginId or
            // LoginID.
            string etypeid = string.Empty;

            StringBuilder strSql = new StringBuilder();
            //超级用户
            etypeid = "00000";
            strSql.Length = 0;
            // Each right table is cleared for this id before the inserts below, so running the
            // batch again leaves one set of rows instead of duplicates.
            strSql.Append("delete from Belrator_BRight WHERE Etypeid='" + etypeid + "'; ");
            strSql.Append("delete from Belrator_KRight WHERE Etypeid='" + etypeid + "';  ");
            strSql.Append("delete from Belrator_PRight WHERE Etypeid='" + etypeid + "';  ");
            strSql.Append("delete from Belrator_ARight WHERE Etypeid='" + etypeid + "';  ");
            strSql.Append("delete from Belrator_UserPriceLimit WHERE LoginId='" + etypeid + "';  ");
            strSql.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            // Gives the id one price-limit row for each row in Belrator_PriceType, copying
            // PriceType and FullName in PriceTypeID order.
            strSql.Append("    select '" + etypeid + "', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            strSql.Append("delete from Belrator_UserRight WHERE LoginID='" + etypeid + "';  ");
            strSql.Append("  INSERT INTO Belrator_UserRight(LoginID,RightID )  ");
            // Adds a UserRight row for every user that is neither deleted nor stopped, with
            // RightID set to that user's LOGINID. The id itself is excluded, so it never lists
            // itself.
            strSql.Append("  select '" + etypeid + "',LOGINID from Belrator_user   where  Deleted='0' AND IsStop='0' AND LOGINID!='" + etypeid + "'  ");
            strSql.Append("delete from Belrator_eRight WHERE Etypeid='" + etypeid + "';  ");
            // Each of the six right tables gets one row with RightID 00000 and RState 2 for the
            // id. eRight and SRight are cleared immediately before their own insert.
            strSql.Append("INSERT INTO Belrator_eRight(Etypeid,RightID,RState) Values('" + etypeid + "','00000','2'); ");
            strSql.Append("INSERT INTO Belrator_BRight(Etypeid,RightID,RState) Values('" + etypeid + "','00000','2'); ");
            strSql.Append("INSERT INTO Belrator_KRight(Etypeid,RightID,RState) Values('" + etypeid + "','00000','2'); ");
            strSql.Append("INSERT INTO Belrator_PRight(Etypeid,RightID,RState) Values('" + etypeid + "','00000','2'); ");
            strSql.Append("INSERT INTO Belrator_ARight(Etypeid,RightID,RState) Values('" + etypeid + "','00000','2'); ");
            strSql.Append("delete from Belrator_SRight WHERE Etypeid='" + etypeid + "';  ");
            strSql.Append("INSERT INTO Belrator_SRight(Etypeid, RightID, RState)values('" + etypeid + "', '00000', 2)");


            // The whole text is sent to the server as a single batch in one ExecuteSql call.
            if (strSql.ToString().Trim().Length > 5)
                DbHelperSQL.ExecuteSql(strSql.ToString());

        }
        #endregion
        #region 系统权限初始化 
        public bool Initial_Belrator_UserLimit(string EditionName)
        {
            // Delegates to LimitInit and returns its result unchanged.
            LimitInit bll = new LimitInit();
            return bll.Initial_Belrator_UserLimit(EditionName);

        }
        #endregion
        #region     导入存储过程和修改存储时间
        /// <summary>
        /// 导入存储过程和修改存储时间
        /// </summary>
        /// <param name="SerVer"></param>
        /// <param name="SerEdition"></param>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public bool InstallProcedureUpdateSysData(string SerVer, string SerEdition, string EditionName)
        {
            // Any exception from the version update, the file reads or the final procedure call
            // lands in the catch and yields false. The return value reflects only whether an
            // exception was thrown.
            try
            {
                //更新存储过程的版本和存储过程的版本类型

                DbHelperSQL.ExecuteSql(" Update Belrator_Sysdata set TypeValues='" + SqlQuote(SerVer.Trim()) + "' where TypeName='SqlProcedureVer'; Update Belrator_Sysdata set TypeValues='" + SqlQuote(SerEdition.Trim()) + "' where TypeName='SqlProcedureEdition';");

                //删除存储并重新创建存储

                //通用的
                var files = Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + @"\SqlProcedure\").GetFileSystemInfos().Where(t => t is FileInfo).ToList();
                // The common folder is opened through CreateDirectory, which returns the existing
                // folder or creates an empty one. A missing folder therefore gives no files
                // instead of an exception. Only files are kept. Count 0 and an empty edition name
                // start a fresh sequence of passes in which no file is skipped.
                CreateSqlProcedure(files.ToArray(), 0, "");

                //对应版本的
                var filess = Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + @"\SqlProcedure\" + EditionName + @"\").GetFileSystemInfos();
                // Edition scripts run after the common ones. An edition file naming the same
                // procedure drops it and runs its own script in its place. The edition name is
                // passed so that CreateSqlProcedure strips it as a file-name prefix.
                CreateSqlProcedure(filess, 0, EditionName);

                //更新数据
                #region 更新数据

                IDataParameter[] parameters = {
					                   	        new SqlParameter("@SysType", "0"),
                                                    new SqlParameter ("@XiWaMaxNum","0")
					                       };
                // Runs pr_Belrator_Updateunitsprice with both parameters set to "0". It runs only
                // after both script passes, so it uses the procedure as those scripts left it.
                DbHelperSQL.IsRunProcedure("pr_Belrator_Updateunitsprice", parameters);

                #endregion
            }
            catch
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 创建并导入存储过程

      
        /// <summary>
        /// 创建并导入存储过程
        /// </summary>
        /// <param name="fsinfos"></param>
        /// <param name="count"></param>
        /// <param name="editName"></param>
        /// <returns></returns>
        public bool CreateSqlProcedure(FileSystemInfo[] fsinfos, int count, string editName)
        {
            // Collects files whose handling failed; they are retried in the next pass.
            List<FileSystemInfo> filesystemlist = new List<FileSystemInfo>(); ///存储未创建的存储过程的数组
            // Holds the full text of the script currently being run.
            string FileList = "";   //存储过程的所有字符

            #region  创建并导入存储过程


            // Each entry is handled on its own; a failure in one only adds it to the retry list
            // and the loop continues.
            foreach (var item in fsinfos)
            {
                try
                {
                    // The procedure name is the file name with the editName prefix and the last
                    // three characters removed. With a 6-character editName and a 20-character
                    // name, Substring(6, 11) keeps characters 6 to 16.
                    // PR_Belrator_UpdateUnitsPrice is skipped entirely only when editName is
                    // non-empty; in the common pass it is dropped and run like any other file. A
                    // name too short for the substring throws and lands in the catch.
                    if (!(item.Name.Substring(editName.Length, item.Name.Length - 3 - editName.Length) == "PR_Belrator_UpdateUnitsPrice") || string.IsNullOrEmpty(editName))
                    {
                        //先删除存储过程
                        DbHelperSQL.sqltoname("Drop procedure [dbo].[" + item.Name.Substring(editName.Length, item.Name.Length - 3 - editName.Length) + "];", 0);

                        StreamReader sr = null;

                        // Scripts are read as GB2312 text.
                        sr = new StreamReader(item.FullName, Encoding.GetEncoding("GB2312"));

                        string line = "";
                        string strAll = "";

                        // Reads until ReadLine returns null, dropping empty lines and joining the
                        // rest with CRLF. This builds one script that is executed as a single
                        // batch.
                        while (line != null)
                        {
                            line = sr.ReadLine();
                            if (line != null && !line.Equals(""))
                            {
                                strAll = strAll + line + "\r\n";
                            }
                        }
                        FileList = strAll.ToString();
                        sr = null;

                        // An empty script is neither run nor counted as failed. A script for which
                        // ExecuteSql returns -10 is queued for the next pass.
                        if ((FileList.Trim() != "") && (DbHelperSQL.ExecuteSql(FileList) == -10))
                        {
                            filesystemlist.Add(item);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception thrown while handling the file also queues it for the next
                    // pass.
                    filesystemlist.Add(item);
                }



            }

            #endregion

            // Passes repeat on the failed files as long as the failure count keeps changing.
            // Example: 5 files with 2 failures recurse with count 2; if 1 then fails, it recurses
            // with count 1; if that one fails again, the count matches and the method stops. A
            // file that failed earlier can therefore succeed once other scripts have run.
            if (filesystemlist.Count > 0 && filesystemlist.Count != count)
            {
                return CreateSqlProcedure(filesystemlist.ToArray(), filesystemlist.Count, editName);
            }
            else
            {
                if (filesystemlist.Count > 0)
                {
                    // False means a pass ended with as many failures as the pass before it.
                    return false;
                }
                else
                {
                    // True only when the last pass left no failures.
                    return true;
                }
            }
        }
        #endregion

        #region 修改表里的标识
        /// <summary>
        /// 修改表里的标识
        /// </summary>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public bool UpdateDataEdition(string EditionName)
        {
            StringBuilder strSql1 = new StringBuilder();
            bool istrue = false;
            // Maps the edition name to the UserEditionType value in Belrator_Sysdata. FZ-style
            // names and FoodTop64 give GraspFZ. ERP, FoodTopV and QFBJII74/80 give GraspERP.
            // CMB/GMB/CMNET names give GraspCGMB. QFBJII72 gives GraspQFBJ and FYERP65 gives
            // FYERP. Any other name, including null, falls to default and gives Normal.
            switch (EditionName)
            {
                case "FZSJ20":
                case "FZSJ32":
                case "FZSII452":
                case "FZPJV10":
                case "FZSII51orTop51":
                case "FZSIIV53":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                case "FZNetII995":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                case "FZNetII93":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FoodTop64":
                    strSql1.Append("Update Belrator_Sysdata Set TypeValues='GraspFZ' where TypeName='UserEditionType';");
                    break;
                case "ERPV341":
                case "ERPV3II60":
                case "ERPV3II63":
                case "ERPV3IITop82":
                case "ERPV3IITop815":
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop96":
                case "ERPV3IITop97":
                case "ERPA8Top82":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":

                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "QFBJII74":
                case "QFBJII80":
                    strSql1.Append("Update Belrator_Sysdata Set TypeValues='GraspERP' where TypeName='UserEditionType';");
                    break;
                case "CMBV88":
                case "CMBV111PLUSPLUS":
                case "CMBV111PLUS":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145"://经销商版本号
                case "CMBV148"://经销商版本号
                case "CMBV151"://经销商版本号
                case "CMBV155"://经销商版本号
                case "CMBV158"://经销商版本号
                case "CMBV160"://经销商版本号
                case "CMBV145J":
                case "CMNET148":
                case "CMBV111":
                    strSql1.Append("Update Belrator_Sysdata Set TypeValues='GraspCGMB' where TypeName='UserEditionType';");
                    break;
                case "QFBJII72":
                    strSql1.Append("Update Belrator_Sysdata Set TypeValues='GraspQFBJ' where TypeName='UserEditionType';");
                    break;
                case "FYERP65":
                    strSql1.Append("Update Belrator_Sysdata Set TypeValues='FYERP' where TypeName='UserEditionType';");
                    break;

                default:
                    strSql1.Append("Update Belrator_Sysdata Set TypeValues='Normal' where TypeName='UserEditionType';");
                    break;
            }

            // istrue holds this update's result only until the user block below, if it runs,
            // replaces it.
            istrue = DbHelperSQL.ExecuteSql(strSql1.ToString()) > -1 ? true : false;

            // Seeding runs only when Belrator_User holds exactly one row, compared as the string
            // that sqltoname returns.
            if (DbHelperSQL.sqltoname("Select COUNT(*) From Belrator_User;", 0) == "1")
            {
                StringBuilder strSql = new StringBuilder();
                // Only the textile editions listed here add the super user 00000 and copy the
                // other login users; FoodTop64 is not among them. Each copied user takes its
                // LoginID from usercode, its LoginName and FullName from fullname, and its TypeID_
                // from typeid, via the join of loginuser and employee on EtypeId and TypeId.
                switch (EditionName)
                {
                    //纺织初始化过程的版本
                    case "FZSJ20":
                    case "FZSJ32":
                    case "FZSII452":
                    case "FZPJV10":
                    case "FZSII51orTop51":
                    case "FZSIIV53":
                    case "FZNetII64":
                    case "FZNetII66":
                    case "FZNetII81":
                    case "FZNetII90":
                    case "FZNetII95":
                    case "FZNetII96":
                    case "FZNetII97":
                    case "FZNetII98":
                    case "FZNetII995":
                    case "FZSIIV87":
                    case "FZSIIV88":
                    case "FZSIIV89":
                    case "FZNetII93":
                    case "FZSIIV54":
                    case "FZPJ55":
                    case "FZSIIV30":
                    case "FZSIIV80":
                    case "FZPJ58":
                    case "FZPJ59":
                    case "FZMYDPV1_0":
                    case "FZBANV58":
                    case "FZBANV90":
                    case "FZBANV30":
                    case "FZBANV55":
                        strSql.Append(" Insert Into Belrator_User(SysType,LoginID,LoginName,TypeID_,FullName,PassWord,Comment,WeiXinIsStop,loginset) Values");
                        strSql.Append(" ('1','00000','超级用户','00000','超级用户','','','0','1')");
                        strSql.Append(" Insert Into Belrator_User(SysType,LoginID,LoginName,TypeID_,FullName,PassWord,Comment,WeiXinIsStop,loginset) ");
                        strSql.Append(" select '0' as soncount,usercode,fullname,typeid,fullname,'',comment,'0','1' from employee em,loginuser lu  ");
                        strSql.Append(" where lu.EtypeId=em.TypeId and lu.EtypeId!='00000'  ");
                        break;
                };
                //catlimit 超级用户表类别的权限
                strSql.Append(" Insert Into Belrator_UserLimit(TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,SortNum)");
                // For every edition, each user except those with TypeID_ Admin or SysType 8 gets
                // one row per Belrator_UserLimitType entry through a cross join. Users whose
                // LoginName is the super-user name get LimitValue 1. DISTINCT drops repeated
                // combinations.
                strSql.Append(" Select Distinct A.LoginID,B.Sort,B.SortName,B.LimitType,B.LimitName,'1',B.Comment,B.SortNum");
                strSql.Append(" From Belrator_User A,Belrator_UserLimitType B where  A.TypeID_<>'Admin' and a.SysType!='8' and a.LoginName='超级用户' ;");

                strSql.Append(" Insert Into Belrator_UserLimit(TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,SortNum)");
                // The same cross join covers all remaining users, who get LimitValue 0.
                strSql.Append(" Select Distinct A.LoginID,B.Sort,B.SortName,B.LimitType,B.LimitName,'0',B.Comment,B.SortNum");
                strSql.Append(" From Belrator_User A,Belrator_UserLimitType B where  A.TypeID_<>'Admin' and a.SysType!='8' and a.LoginName!='超级用户' ;");

                // This batch's result becomes the return value in place of the edition-type
                // update's result.
                istrue = (DbHelperSQL.ExecuteSql(strSql.ToString()) > -1 ? true : false);
            }


            return istrue;
        }
        #endregion

        #region 导入分类各类图片

        /// <summary>
        /// 导入分类各类图片
        /// </summary>
        /// <param name="Editionname">版本名称</param>
        /// <returns>返回值</returns>
        public bool InsertPtypeImg(string Editionname)
        {

            // Only the listed textile editions copy images; any other name does nothing and still
            // returns true.
            switch (Editionname)
            {
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                case "FZNetII995":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                case "FZNetII93":
                case "FZNetII64":
                case "FZNetII66":
                    //添加分类的初始图片 plus 
                    if (DbHelperSQL.ExecuteSql("insert into Belrator_PtypeImage(PtypeID_,NubCount,Image) SELECT ptypeId,'1', Graph FROM PTypeGraph WHERE ptypeId   not in (select PtypeID_ from  Belrator_PtypeImage where NubCount='1')") <= 0)
                    {
                        // Slot 2 is tried only when the slot-1 copy reports no rows, which happens
                        // once every PTypeGraph product already has a slot-1 image. So a first run
                        // fills slot 1, a second run fills slot 2 and a third fills slot 3.
                        if (DbHelperSQL.ExecuteSql("insert into Belrator_PtypeImage(PtypeID_,NubCount,Image) SELECT ptypeId,'2', Graph FROM PTypeGraph WHERE ptypeId   not in (select PtypeID_ from  Belrator_PtypeImage where NubCount='2')") <= 0)
                        {
                            // Slot 3 runs only when slot 2 added nothing; no slot beyond 3 is ever
                            // filled.
                            DbHelperSQL.ExecuteSql("insert into Belrator_PtypeImage(PtypeID_,NubCount,Image) SELECT ptypeId,'3', Graph FROM PTypeGraph WHERE ptypeId   not in (select PtypeID_ from  Belrator_PtypeImage where NubCount='3')");
                        }
                    }

                    break;


            }

            return true;
        }

        #endregion

        #region 创建台账表Belrator_ZT

        /// <summary>
        /// 创建台账表Belrator_ZT
        /// </summary>
        /// <returns>返回值</returns>
        public bool CreateZt()
        {
            StringBuilder strSql = new StringBuilder();
            // Creates the table only when the existence check finds none. Every column defaults to
            // an empty string except Nub, an identity starting at 1, and State, which defaults to
            // '0'.
            strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[ Belrator_ZT]') And xtype='U')");
            strSql.Append(" Begin ");
            strSql.Append(" CREATE TABLE [Belrator_ZT] (  ");
            strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
            strSql.Append(" [ZTCode]  [varchar] (100) default '' ,  ");
            strSql.Append(" [ZTname] [varchar] (100) default '' ,  ");
            strSql.Append(" [EditionType]  [varchar] (100) default '' ,  ");
            strSql.Append(" [EditionName] [varchar] (100) default '' ,  ");
            strSql.Append(" [ShowEditionName] [varchar] (100) default '' ,  ");
            strSql.Append(" [SqlDatatBase]  [varchar] (100) default '' ,  ");
            strSql.Append(" [Virtual]  [varchar] (1000) default '' , ");
            strSql.Append(" [State]  [varchar] (100) default '0' );  ");
            strSql.Append(" End ");
            // Results of the ExecuteSqltest calls are not checked; the method returns true in
            // every case.
            DbHelperSQL.ExecuteSqltest(strSql.ToString());

            //增加字段
            strSql.Length = 0;
            // Adds a Virtual varchar(3500) column to Belrator_ZT when the table exists and lacks
            // the column, so running this again changes nothing.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ZT')) ");
            strSql.Append(" BEGIN ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  ");
            strSql.Append(" a.name='Belrator_ZT' And a.xtype='U' and b.name='Virtual') ");
            strSql.Append(" Begin  ");
            strSql.Append(" Alter Table Belrator_ZT add Virtual [varchar] (3500); ");
            strSql.Append(" End  ");
            strSql.Append(" END ");
            DbHelperSQL.ExecuteSqltest(strSql.ToString());

            //增加字段
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ZT')) ");   //信息系统的台账Belrator_ZT
            strSql.Append(" BEGIN ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  ");
            strSql.Append(" a.name='belrator_data' And a.xtype='U' and b.name='Virtual') ");
            strSql.Append(" Begin  ");
            strSql.Append(" Alter Table belrator_data add Virtual [varchar] (3500); ");
            strSql.Append(" End  ");
            strSql.Append(" END ");
            DbHelperSQL.ExecuteSqltest(strSql.ToString());


            //增加字段
            strSql.Length = 0;
            // The same guarded column add for Belrator_ImieInfo; nothing happens if that table is
            // missing.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ImieInfo')) ");
            strSql.Append(" BEGIN ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  ");
            strSql.Append(" a.name='Belrator_ImieInfo' And a.xtype='U' and b.name='Virtual') ");
            strSql.Append(" Begin  ");
            strSql.Append(" Alter Table Belrator_ImieInfo add Virtual [varchar] (3500); ");
            strSql.Append(" End  ");
            strSql.Append(" END ");
            DbHelperSQL.ExecuteSqltest(strSql.ToString());

            return true;
        }



        #endregion

        #region 获取服务器日期
        public string GetDate(string url)
        {
            try
            {
                // Builds the SOAP endpoint from the host passed in and calls GetDatetime with an
                // empty parameter table.
                string ts = "http://" + url + "/MD5Decrypt.asmx";
                Hashtable ht = new Hashtable();
                XmlDocument xdoc = LineWay.QuerySoapWebService(ts, "GetDatetime", ht);
                string tt = "";

                // The result is the inner text of all child nodes of the response's root element,
                // concatenated in order.
                XmlNodeList nodelis = xdoc.DocumentElement.ChildNodes;

                foreach (XmlNode item in nodelis)
                {
                    tt += item.InnerText;
                }

                return tt;
            }
            catch
            {
                // Any failure, such as an unreachable host, yields the string "false" instead of
                // an exception. isping compares against this string.
                return "false";
            }
        }

        /// <summary>
        /// 注册服务器的备用地址(配置 RegisterServerIP)
        /// </summary>
        public static readonly string RegisterServerIP = System.Configuration.ConfigurationManager.AppSettings["RegisterServerIP"];

        /// <summary>
        /// 是否有网路
        /// </summary>
        /// <returns></returns>
        public string isping()
        {
            try
            {

                // Tries the fixed host first and returns its name when it answers with non-empty
                // text.
                string t = GetDate("register.example");

                if ((t == "false") || t == "")
                {
                    // Falls back to the configured RegisterServerIP and returns that value if it
                    // answers. Otherwise the result is "false". A missing setting reads as null,
                    // and GetDate's catch turns any failure into "false".
                    string tt = GetDate(RegisterServerIP);
                    if ((tt == "false") || tt == "")

                        return "false";
                    else
                        return RegisterServerIP;
                }

                else
                    return "register.example";

            }
            catch
            {

                return "false";
            }
        }


        #endregion

        #region 是否有版本等级
        public bool GetALl(string pathname)
        {
            // True when at least one Belrator_Data row has Virtual equal to the quoted pathname.
            if (DbHelperSQL.QuerytestNew(" select * from Belrator_Data where Virtual='" + SqlQuote(pathname) + "' ;  ").Tables[0].Rows.Count <= 0)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 网站注册
        /// <summary>
        /// 判断用户是否注册
        /// </summary>
        /// <param name="virtualname"></param>
        /// <returns></returns>
        public bool IfReExistData(string virtualname)
        {
            bool tt = false;
            // Same lookup as GetALl: true when a Belrator_Data row carries this Virtual name.
            if (DbHelperSQL.QuerytestNew(" select * from belrator_data  where (   Virtual='" + SqlQuote(virtualname) + "') ").Tables[0].Rows.Count > 0)
                tt = true;
            return tt;
        }
        /// <summary>
        /// 判断用户是否注册
        /// </summary>
        /// <param name="VIRTUALNAME"></param>
        /// <returns></returns>
        public bool IFvIRTUAL(string VIRTUALNAME)
        {

            DataSet dt = DbHelperSQL.QuerytestNew("select count(*) from Belrator_Data where  virtual='" + SqlQuote(VIRTUALNAME) + "'");
            int rowCount = dt.Tables[0].Rows.Count;
            return false;
        }
        #region 上传系统序列号信息
        /// <summary>
        /// 上传序列号与硬件信息
        /// </summary>
        /// <param name="virtualname"></param>
        public void InsertRegister(string virtualname)
        {
            // Holds the time written to both time columns; it stays empty if the server lookup
            // throws.
            string sysdatetime = "";
            try
            {
                Hashtable ht = new Hashtable();
                // Uses whichever host isping reports. Any exception from the call is swallowed, so
                // the local time is used instead.
                XmlNodeList nodelis = LineWay.QuerySoapWebService("http://" + isping() + "/MD5Decrypt.asmx", "GetDatetime", ht).DocumentElement.ChildNodes;
                string tt = string.Empty;
                foreach (XmlNode item in nodelis)
                {
                    tt += item.InnerText;
                }
                sysdatetime = tt;
            }
            catch
            {
            }
            if (sysdatetime.ToString().Trim() == "")
            {
                // Falls back to the local clock in yyyy-MM-dd HH:mm:ss form.
                sysdatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            }
            // Quoted once here because the same value goes into the SQL twice.
            sysdatetime = SqlQuote(sysdatetime);
            //注册后台
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" insert into Belrator_Data(Virtual,PCHardWareInfo,FirstStartTime,NowLoginDate) values");
            // The hardware column stores MD5Encrypt of a fixed prefix plus
            // GetPCMACaddress(virtualname). FirstStartTime and NowLoginDate both get the same
            // time.
            strSql.Append(" ('" + SqlQuote(virtualname) + "','" + MD5Encrypt("WLTGY" + GetPCMACaddress(virtualname), "CHANGEME") + "','" + sysdatetime + "','" + sysdatetime + "')");

            //没有注册表创建注册表
            if (DbHelperSQL.ExecuteSqltestNew(strSql.ToString()) <= 0)
            {
                // When the insert reports no rows, this batch creates Belrator_Data if it is
                // missing and inserts the same row inside that same IF block. If the table already
                // exists, the insert is not attempted again.
                strSql.Length = 0;
                strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                strSql.Append(" id = object_id(N'[dbo].[Belrator_Data]') And xtype='U')");
                strSql.Append(" Begin ");
                strSql.Append(" CREATE TABLE Belrator_Data( ");
                strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                strSql.Append(" [PCHardWareInfo] [nvarchar](3000) DEFAULT (''),");
                strSql.Append(" [FirstStartTime] [nvarchar](3000) DEFAULT (''), ");
                strSql.Append(" [NowLoginDate] [nvarchar](1000) DEFAULT (''), ");
                strSql.Append(" [RegisterTime] [nvarchar](3000) DEFAULT (''),");
                strSql.Append(" [RegisterEndTime] [nvarchar](3000) DEFAULT (''),");
                strSql.Append(" [RegisterUsercount] [nvarchar](3000) DEFAULT (''),");
                strSql.Append(" [RegisterHardWareInfo] [nvarchar](3000) DEFAULT (''),");
                strSql.Append(" [Virtual] [nvarchar](1000) DEFAULT (''),");
                strSql.Append(" [RegisterType] [nvarchar](600) DEFAULT (''),");
                strSql.Append(" [Type] [nvarchar](3000) DEFAULT (''),");
                strSql.Append(" [IsStop] [nvarchar](3000) DEFAULT ('')");
                strSql.Append(" );");

                strSql.Append(" insert into Belrator_Data(Virtual,PCHardWareInfo,FirstStartTime,NowLoginDate) values");
                strSql.Append(" ('" + SqlQuote(virtualname) + "','" + MD5Encrypt("WLTGY" + GetPCMACaddress(virtualname), "CHANGEME") + "','" + sysdatetime + "','" + sysdatetime + "')");
                strSql.Append(" end");
                DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            }

        }


        /// <summary>
        /// 依照密匙 sKey 解密 CDKEY。
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string MD5Decrypt(string CDKEY, string sKey)
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            // Despite its name, this performs DES decryption. CDKEY is read as hex, two characters
            // per byte, so "0A1B" gives bytes 0x0A and 0x1B; an odd trailing character is ignored.
            Byte[] bytCDKEY = new Byte[CDKEY.Length / 2];
            for (int i = 0; i < CDKEY.Length / 2; i++)
            {
                int j = Convert.ToInt32(CDKEY.Substring(i * 2, 2), 16);
                bytCDKEY[i] = (byte)j;
            }
            // The ASCII bytes of sKey serve as both key and IV. DES needs exactly 8 bytes, and any
            // other length makes these assignments throw.
            cryptoProvider.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            cryptoProvider.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();

            // The decryptor writes plaintext into the memory stream. FlushFinalBlock processes the
            // last block and removes the padding, and it throws if the padding does not check out.
            CryptoStream cs = new CryptoStream(ms, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Write);

            cs.Write(bytCDKEY, 0, bytCDKEY.Length);
            cs.FlushFinalBlock();
            // Plaintext bytes are turned into a string with the system's default encoding.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: it's
            // becomes it''s. Null is returned as null, which concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }



        #endregion

    }
}

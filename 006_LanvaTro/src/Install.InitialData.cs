/*
 * Prepares a SQL Server database for the install by adjusting its schema and seeding its
 * configuration tables, then hands off to InstallBase. Each step builds one T-SQL batch in a
 * StringBuilder and sends it with DbHelperSQL, in a fixed order where later batches read rows that
 * earlier ones wrote. Default settings go first into Belrator_SysdataType and are then merged into
 * Belrator_Sysdata, so values a user has already set survive a rerun. The Belrator_BillName rows
 * are written before Belrator_BillNameGrasp is rebuilt, because that rebuild joins against them.
 * The boolean result comes from how many rows one late update touched, not from the success of the
 * other steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Maticsoft.DBUtility;
using System.Data.OleDb;
using System.Management;

namespace LanvaTro
{
    public partial class Install
    {
        /// <summary>
        /// 初始化安装数据
        /// </summary>
        /// <returns>true:成功，false:失败</returns>
        public bool SQLTableInstallData(string SqlDbs, string SerVer, string SerEdition, string EditionName,string name)
        {
            // The string "0" is passed as the value for both parameters, so the procedure
            // receives the string "0" rather than the number 0.
            IDataParameter[] parameters = {
                                          new SqlParameter("@SysType", "0"),
                                          new SqlParameter("@XiWaMaxNum","0")
                                      };
            Dictionary<string, object> DateSqlCmd = new Dictionary<string, object>();

            // The stored procedure runs before any schema change or seed row below, with both
            // parameters fixed as built above and no input from this method's arguments.
            DbHelperSQL.IsRunProcedure("pr_Belrator_Updateunitsprice", parameters);
            StringBuilder sb = new StringBuilder();

            // This label is spliced into many literal strings below, including Belrator_SysGuide
            // text and several FullName values, so changing it changes the display text stored in
            // the database.
            string wlName = "物联管家";

            // A fresh StringBuilder before each batch means each ExecuteSql call sends only its
            // own statements, and the batches run one after another.
            sb = new StringBuilder();
            // numeric(28, 8) allows 28 digits with 8 after the decimal point, leaving up to 20
            // digits before it. These ALTER COLUMN statements have no existence check and run on
            // every call.
            sb.Append(" Alter Table Belrator_Billindex_List ALTER COLUMN PDAPrice numeric(28, 8); ");
            sb.Append(" Alter Table Belrator_Billindex_List ALTER COLUMN PDADistPrice numeric(28, 8);  ");
            sb.Append(" Alter Table Belrator_Billindex_List ALTER COLUMN UnitPrice numeric(28, 8);  ");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // In sysobjects, xtype 'U' limits the match to user tables. The guard tests only for
            // TypeClass, so if TypeClass already exists, the ValueType and FullName adds in the
            // same block are skipped too.
            sb.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            sb.Append(" a.name='Belrator_Sysdata' And a.xtype='U' and b.name='TypeClass')");
            sb.Append(" Begin ");
            // A column added as nullable with a default leaves NULL in rows that already exist,
            // and the '' default applies only to rows inserted afterward, because WITH VALUES is
            // not used.
            sb.Append(" Alter Table Belrator_Sysdata add TypeClass [varchar] (120) default '';");
            sb.Append(" Alter table Belrator_Sysdata  add ValueType varchar(200)  default '';");
            sb.Append(" Alter table Belrator_Sysdata  add FullName varchar(200)  default '';");
            sb.Append(" End ");
            DbHelperSQL.ExecuteSql(sb.ToString());
            

            sb = new StringBuilder();
            // The guard tests only for Comment, so Say is added only in the same run that adds
            // Comment.
            sb.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            sb.Append(" a.name='Belrator_Sysdata' And a.xtype='U' and b.name='Comment')");
            sb.Append(" Begin ");
            sb.Append(" Alter Table Belrator_Sysdata add Comment [varchar] (500) default '';");
            sb.Append(" Alter Table Belrator_Sysdata add Say [varchar] (500) default '';");
            sb.Append(" End ");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            sb.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            // TypeImage uses the image type, so it holds binary data rather than text.
            sb.Append(" a.name='Belrator_Sysdata' And a.xtype='U' and b.name='TypeImage')");
            sb.Append(" Begin ");
            sb.Append(" Alter Table Belrator_Sysdata add TypeImage image ;");
            sb.Append(" End ");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // Sort codes A01, A03 and G09 are passed as strings. There is no existence check, so
            // whether a rerun adds duplicate guide rows depends on the table's own constraints.
            sb.Append(" Insert Into Belrator_SysGuide (Sort,TypeClass,TypeName,FullName,Say,Comment)   Select 'A01','SysUserCfg','" + wlName + "系统配置','" + wlName + "系统配置:公司名称、功能开关、用户默认配置。'   ,'配置PDA设备显示的公司名称；用户全局默认配置；功能启用开关配置；打印功能配置等。','';");
            sb.Append(" Insert Into Belrator_SysGuide (Sort,TypeClass,TypeName,FullName,Say,Comment)  Select 'A03','Belrator_User','用户权限管理','" + wlName + "用户、权限管理'  ,'配置使用" + wlName + "系统的操作员，并对操作员设备" + wlName + "系统、PDA系统功能权限。','';");
            sb.Append(" Insert Into Belrator_SysGuide (Sort,TypeClass,TypeName,FullName,Say,Comment)  Select 'G09','DataCenter','" + wlName + "数据中心','" + wlName + "数据中心，生成数据包，将数据上传至PDA设备。'  ,'用户选择数据类型，生成数据包，最终上传至PDA设备，完成PDA数据初始化。PDA设备就可以正常使用了。','';");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // NEWID() gives a new identifier each time this row is inserted. Whether an existing
            // database keeps its old ZtUnique depends on the constraints on Belrator_SysdataType,
            // which this code does not show. The update further down copies this table's value
            // into Belrator_Sysdata for ZtUnique.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','ZtUnique','" + wlName + "帐套唯一值',NEWID(),'PDA提交单据,帐套一致性判断');");
            // ZtUnique_Restore starts with an empty TypeValues, and only ZtUnique itself gets a
            // generated value in this batch.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','ZtUnique_Restore','" + wlName + "帐套唯一值Restore','','系统重建前赋值的帐套唯一ID');");
            // The FullName here is the output of MD5Encrypt on today's local date formatted
            // yyyy-MM-dd (for example, 2024-01-31 gives a ten-character input), followed by the
            // fixed suffix. The value therefore changes from day to day, while TypeValues stays
            // empty.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','BelratorTimesTamp','" + MD5Encrypt(DateTime.Now.ToString("yyyy-MM-dd"), "ztsavete") + "帐套时间戳','','');");
            // A null argument becomes an empty string, and each single quote is doubled so the
            // value stays inside its T-SQL literal. For example, a'b is written as 'a''b'. The
            // same handling is applied to EditionName, SerVer and SerEdition below.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','SqlDbs','" + wlName + "对接SQL数据库名','" + (SqlDbs ?? "").Replace("'", "''") + "','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','EditionType','" + wlName + "对软件版本','" + (EditionName ?? "").Replace("'", "''") + "','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','SerVer','服务器程序的版本','" + (SerVer ?? "").Replace("'", "''") + "','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','SerEdition','服务器程序的版本号日期','" + (SerEdition ?? "").Replace("'", "''") + "','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','SqlProcedureVer','服务器存储过程版本','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','SqlProcedureEdition','服务器存储过程版本号','','');");
            // ValueType 'IfNot' goes with yes/no defaults written as 是 or 否, and 'Char' goes with
            // free text such as the 08:00 time below.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','IfNot','CopyRightShow','" + wlName + "是否显示版权信息','是','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','LastTime','巡店通迟到时间','08:00','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','UserEditionType','版本类型','Normal','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','zhekou','单据折扣','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','tax','税率','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','B服务器隐藏配置','Char','UpdateDBTimer','最后生成数据包时间','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','DbDateTimer','数据包生成时间','','');");
            // The value stored is MD5Encrypt of the trimmed string form of GetPCMACaddress(name),
            // using a different key from the timestamp row, so the name argument is used only
            // here.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('1','A服务器隐藏配置','Char','RegisterHardWareInfo','电脑唯一值','" + MD5Encrypt(GetPCMACaddress(name).ToString().Trim(), "RHardWar") + "','');");
            // Every row in this batch has SysValues '1' and no Say column, which sets it apart
            // from the feature-control batches that follow.
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // These rows use SysValues '0' and also fill Say, which later updates copy into
            // Belrator_Sysdata.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','GNumberPDate','启用出入库中批号、生产日期应用','否','对接版本有此功能才生效','使用非移动加权成本算法版本支持，目前支持：管家婆分销6.3、8.2');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UniqueIsUsed','启用商品序列号应用','否','部分版本支持!', '当前支持：物联管家通用版！');");
            // ValueType '+Int' marks a numeric setting whose default is '0', stored as a string
            // like every other TypeValues.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','+Int','UniqueSet','唯一码位数、序列号右侧扣除位数即条码!','0','启用商品序列号、唯一码功能有效。对接服装版有唯一码功能则为【唯一码功能】， 其它版本为【序列号功能】','【唯一码功能】:为0则不启用。【序列号功能】: 序列号包含商品条码，扫描序列号可识别商品。（位数）：从右开始去除位数即为商品条码。为0时，则不包含商品条码。');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UniqueAllBill','启用业务单据，唯一码识别商品!','否','唯一码、序列号位数不为0才生效。', '此设置适用管家婆服装唯一码功能。');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UserPower','启用基本信息授权控制','否','部分版本支持','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UserPowerTimeSign','系统使用多时间点自动签到','否','部分版本支持','');");
            // This row uses ValueType 'IfNot' with a free-text default instead of 是 or 否, so
            // ValueType alone does not fix the value's shape.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UserPowerSale','经销商公司名称','物联通服务商','用于在(安卓)手机登陆界面上显示','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UserPowerSaleTel','经销商咨询电话','4000123456','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','PtypeUpdateTime','商品更新时间','','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','UserPowerBarCode','系统使用条码功能','否','部分版本支持','');");
            // Both times sit in one string, separated by a comma.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','Timeset','上下班时间','08:30,17:30','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','SubmitAutoSign','启用提交单据后自动签到','否','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','SignMessage','定点签到时不用选择客户','是','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','BillPosting','启用过账功能','否','采购入库，销售出库','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','BillCodeFromGrasp','单据编号按管家婆系统生成','否','','');");
            // Rows in this batch share TypeClass 'B系统功能控制' with UpdateDBTimer, which was seeded
            // earlier with a different SysValues.
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // The print-settings insert lists no Say column, so Say in these rows gets whatever
            // the table default is.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('0','C打印功能配置','IfNot','PrintPTypeCode','打印时，商品位置打印商品编号。','否','是：则打印商品编号；否：则打印商品名称。');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('0','C打印功能配置','IfNot','PrintBarCode','是否打印商品条形码。','否','条形码打印在金额后面，58MM的纸张将超出。');");
            // UploadImageSeals has an empty default, and its Comment gives a suggested size of 300
            // by 300.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment)  Values('0','C打印功能配置','IfNot','UploadImageSeals','上传打印小票时所需图片','','打印小票时显示公司公章或二维码(建议尺寸:300*300)');");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','MultStock','开单时启用多仓库出入库','否','','');");
            // The decimal-place settings are stored as strings: 2 for quantities and 4 for prices,
            // discounts and totals.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','QtyPoint','数量小数位','2','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','PricePoint','单价小数位','4','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','DiscountPoint','折扣小数位','4','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','TotalPoint','金额小数位','4','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','RetailNotPay','零售单允许欠款','否','','');");
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','FZPadLoginImage','iPad端登陆界面图片上传','','图片建议尺寸：300*600内','');");
            // The default barcode type is 系统码, and Say lists the three choices.
            sb.Append(" insert into Belrator_SysdataType(SysValues,TypeClass,ValueType,TypeName,FullName,TypeValues,Comment,Say)  Values('0','B系统功能控制','IfNot','BraCodeType','数据包条码类型','系统码','','用于选择数据包中条码类型（系统码,厂家码,多条码）');");

            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // A SysdataType row is copied only when no non-deleted Sysdata row has the same
            // TypeName. A key whose only Sysdata rows are deleted='1' gets a fresh row, and rows
            // whose Deleted is NULL fail deleted!='1', so they do not block a copy. If any
            // matching Sysdata row has a NULL TypeName, NOT IN yields unknown for every candidate
            // and nothing is copied. Say is not in this insert; it is filled by the next batch.
            sb.Append(" insert into Belrator_Sysdata(SysValues,TypeClass,ValueType,Deleted,TypeName,FullName,TypeValues,Comment)   Select SysValues,TypeClass,ValueType,Deleted,TypeName,FullName,TypeValues,Comment From Belrator_SysdataType   Where TypeName Not IN (Select TypeName From Belrator_Sysdata where deleted!='1'); ");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // Only these five keys have their TypeValues overwritten from SysdataType on every
            // run, which refreshes the database name, edition and server version from this call's
            // arguments along with ZtUnique. Every other key keeps the value already in
            // Belrator_Sysdata.
            sb.Append(" Update Belrator_Sysdata Set TypeValues=B.TypeValues From Belrator_SysdataType B   where B.TypeName=Belrator_Sysdata.TypeName and Belrator_Sysdata.TypeName in ('ZtUnique','SqlDbs','EditionType','SerVer','SerEdition'); ");
            // This copies descriptive columns, including Say, for every key present in both
            // tables. TypeValues and Deleted are left alone, so user-chosen values and deletions
            // persist across runs.
            sb.Append(" Update Belrator_Sysdata Set SysValues=B.SysValues,TypeClass=B.TypeClass,ValueType=B.ValueType,   FullName=B.FullName,Comment=B.Comment,Say=B.Say From Belrator_SysdataType B where B.TypeName=Belrator_Sysdata.TypeName; ");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // A template PDA row is inserted with RegID '888888' and no existence check.
            sb.Append(" insert into Belrator_PDAInFo(Sys,FullName,RegID,Comment) Values('1','PDA配置模板','888888',''); ");
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // Names and remarks in existing Belrator_PDAConfig rows are refreshed from
            // Belrator_PDACfgType by matching CfgType, and CfgRem is written into Comment. The
            // statement inserts no new config rows.
            sb.Append(" Update Belrator_PDAConfig Set CfgName=B.CfgName,Comment=B.CfgRem From Belrator_PDACfgType B   where B.CfgType=Belrator_PDAConfig.CfgType; ");
            DbHelperSQL.ExecuteSql(sb.ToString());
            //初始化单据名称配置表
            sb = new StringBuilder();
            // BillTypeID is stored as text so it can hold values like '8C' and '-1' further down.
            // BillHead is a prefix string, and InOutType is one of In, Out or Nothing.
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('BuyOrder','7','采购订单','JHDD_WLT','0','订单类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SaleOrder','8','销售订单','XSDD_WLT','0','订单类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('Buy','34','采购入库','JHD_WLT','1','进货类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('BuyBack','6','采购退货','JHTD_WLT','1','进货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('Sale','11','销售出库','XSD_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SaleBack','45','销售退货','XSTD_WLT','2','销售类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SaleBackChange','24','销售退换货','XSTHD_WLT','2','销售类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('Largess','139','赠送单','ZSD_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('Retail','12','零售单','LSD_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('PosRetail','13','Pos零售单','POSD_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('CZDBill','40','拆装单','CZD_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SCZZBill','41','生产组装','SCZZ_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('ShopRetail','100','商场专柜零售单','SCZGLSD_WLT','2','销售类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SameMove','17','同价调拨','DBD_WLT','3','仓储类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('DistinctMove','18','变价调拨单','BJDBD_WLT','3','仓储类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('StockCheck','202','存货盘点','PDD_WLT','3','仓储类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('StockCheckJoin','203','加盟店盘点','JMDPD_WLT','3','仓储类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('LoseBill','9','报损单','BSD_WLT','3','仓储类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('OverFlowBill','14','报溢单','BYD_WLT','3','仓储类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('OtherInBill','141','其它入库单','QTIn#','3','仓储类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SameSendCheck','212','要货验收','ZYDPH_WLT','4','配货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SendOrder','211','配货申请','ZYDPH_WLT','4','配货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('JoinOrder','221','加盟店配货订单','JMDPHDD_WLT','4','配货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('JoinBackOrder','223','加盟店退货订单','JMDTHDD_WLT','4','配货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('JoinPickBack','234','加盟店退货单','JMDTH_WLT','4','配货类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('JoinPick','222','加盟店配货单','JMDPH_WLT','4','配货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SamePick','218','同价配货','TJPHD_WLT','4','配货类','In','');");
            // Type is passed here as the bare number 4 while other rows quote it, so SQL Server
            // converts it to the column's type.
            sb.Append(" insert into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment)VALUES('DistinctPick', '213', '变价配货单', 'ZYDBJPH_WLT', 4, '配货类', 'In', '');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            // Check bills carry SourceBillType and ToBillType. Here a sale-order check reads
            // SaleOrder bills and targets Sale, and its BillTypeID is the source's id 8 with a C
            // suffix.
            sb.Append(" Values('SaleOrderCheck','8C','销售订单验货','XSDD_Y_WLT','SaleOrder','Sale','5','验货类','Out','');");//订单验货，关联订单的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('BuyOrderCheck','7C','采购订单验货','JHDD_Y_WLT','BuyOrder','Buy','5','验货类','In','');");//订单验货，关联订单的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            // An empty ToBillType marks a check bill with no target bill type.
            sb.Append(" Values('SaleCheck','11C','销售出库验货','XSD_Y_WLT','Sale','','5','验货类','Out','');");//单据验货，单据查询出来的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('SaleBackCheck','45C','销售退货验货','XSTD_Y_WLT','SaleBack','','5','验货类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('BuyCheck','34C','采购入库验货','JHD_Y_WLT','Buy','','5','验货类','In','');");//单据验货，单据查询出来的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('BuyBackCheck','6C','采购退货验货','JHTD_Y_WLT','BuyBack','','5','验货类','Out','');");//单据验货，单据查询出来的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('JoinOrderCheck','223C','加盟订单验货','JMDPHDD_Y_WLT','JoinOrder','JoinPick','5','验货类','Out','');");//订单验货，关联订单的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('JoinPickCheck','222C','加盟配货验货','JMDPH_Y_WLT','JoinPick','','5','验货类','Out','');");//单据验货，单据查询出来的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('SendOrderCheck','212C','自营订单验货','TJPHDDD_Y_WLT','SendOrder','SamePick','5','验货类','Out','');");//订单验货，关联订单的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,SourceBillType,ToBillType,Type,TypeName,InOutType,Comment) ");
            sb.Append(" Values('SamePickCheck','211C','自营配货验货','TJPHD_Y_WLT','SamePick','','5','验货类','Out','');");//单据验货，单据查询出来的
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('CollectionBill','4','收款单','SKD_WLT','6','钱流类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('PayBill','66','付款单','FKD_WLT','6','钱流类','In','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('MoneyBill','36','一般费用单','YBFYD_WLT','6','钱流类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('CashBill','35','现金费用单','XJFYD_WLT','6','钱流类','Out','');");
            // Rows with BillTypeID '-1' still receive a BillName that the Grasp mapping below can
            // join to by BillType.
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('BuyBackNotice','-1','采购退货通知','CGTHTZ_WLT','1','进货类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SaleBackNotice','-1','销售退货通知','XSTHTZ_WLT','2','销售类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('BuyNotice','-1','采购入库通知','CGRKTZ_WLT','3','进货类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SaleNotice','-1','销售出库通知','XSCKTZ_WLT','4','销售类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('Voucher','-1','会计凭证','KJPZ_WLT','5','凭证类','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('FixedAssetsBuy','-1','固定资产购置','GDZCGZ_WLT','6','固定资产','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('FixedAssetsSell','-1','固定资产变卖','GDZCBM_WLT','7','固定资产','Nothing','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('DistinctSendCheck','-1','变价配货验收','BJPHYS_WLT','6','配货类','Out','');");
            sb.Append(" Insert Into Belrator_BillName(BillType,BillTypeID,BillName,BillHead,Type,TypeName,InOutType,Comment) Values('SendDifference','-1','配货差额单','PHCED_WLT','7','配货类','Out','');");
            // All Belrator_BillName inserts go in one batch, and the table is not cleared first,
            // so whether a rerun duplicates rows depends on its constraints.
            DbHelperSQL.ExecuteSql(sb.ToString());

            //初始化管家婆单据名称配置表
            sb = new StringBuilder();
            // Belrator_BillNameGrasp is cleared and fully rebuilt on each run, unlike the
            // append-only tables above. The rebuild must come after the Belrator_BillName inserts,
            // because it LEFT JOINs to them by BillType to take their display names.
            sb.Append(" TRUNCATE TABLE Belrator_BillNameGrasp;");
            // EditionName must not be null here, since ToLower is called on it directly. The match
            // ignores case, so an edition string such as FZNetII64 contains fznet and takes the
            // first branch. In that branch, 226 maps to SamePick and 225 to DistinctPick, and
            // notice codes 131 to 134 are added. The standard branch instead maps 218 to SamePick
            // and 212 to DistinctPick. CASE returns the first WHEN that matches, so 234 yields
            // JoinPickBack in both branches.
            if (EditionName.ToLower().Contains("fznet"))
            {
                //分销
                sb.Append(@"INSERT Belrator_BillNameGrasp(  BillTypeID, BillType, BillName )
                                                    SELECT T.Vchtype BillTypeID,t.EshBillType BillType,CASE WHEN wb.BillName IS NOT NULL THEN wb.BillName ELSE t.Name END BillName
                                                        FROM 
                                                    (
	                                                    SELECT Name,Vchtype,
	                                                        CASE WHEN Vchtype=34 THEN 'Buy'
                                                                WHEN Vchtype=230 THEN 'SendDifference'
                                                                WHEN Vchtype=223 THEN 'JoinBackOrder'
	                                                            WHEN Vchtype=234 THEN 'JoinPickBack'
                                                                WHEN Vchtype=9 THEN 'LoseBill'
                                                                WHEN Vchtype=14 THEN 'OverFlowBill'
		                                                        WHEN Vchtype=6 THEN 'BuyBack'
		                                                        WHEN Vchtype=11 THEN 'Sale'
		                                                        WHEN Vchtype=45 THEN 'SaleBack'
		                                                        WHEN Vchtype=234 THEN 'SaleBack'
		                                                        WHEN Vchtype=222 THEN 'JoinPick'
		                                                        WHEN Vchtype=7 THEN 'BuyOrder'
		                                                        WHEN Vchtype=8 THEN 'SaleOrder'
		                                                        WHEN Vchtype=17 THEN 'SameMove'
		                                                        WHEN Vchtype=4 THEN 'CollectionBill'
		                                                        WHEN Vchtype=35 THEN 'CashBill'
		                                                        WHEN Vchtype=24 THEN 'SaleBackChange'
		                                                        WHEN Vchtype=211 THEN 'SendOrder'
		                                                        WHEN Vchtype=12 THEN 'Retail'
		                                                        WHEN Vchtype=226 THEN 'SamePick'
		                                                        WHEN Vchtype=221 THEN 'JoinOrder'
		                                                        WHEN Vchtype=36 THEN 'MoneyBill'
		                                                        WHEN Vchtype=100 THEN 'ShopRetail'
		                                                        WHEN Vchtype=66 THEN 'PayBill'
		                                                        WHEN Vchtype=225 THEN 'DistinctPick'
		                                                        WHEN Vchtype=235 THEN 'DistinctSendCheck'
		                                                        WHEN Vchtype=236 THEN 'SameSendCheck'
		                                                        WHEN Vchtype=132 THEN 'BuyBackNotice'
		                                                        WHEN Vchtype=134 THEN 'SaleBackNotice'
		                                                        WHEN Vchtype=131 THEN 'BuyNotice'
		                                                        WHEN Vchtype=133 THEN 'SaleNotice'
		                                                        WHEN Vchtype=125 THEN 'Voucher'
		                                                        WHEN Vchtype=84 THEN 'FixedAssetsBuy'
		                                                        WHEN Vchtype=85 THEN 'FixedAssetsSell'
		                                                        ELSE '' END AS EshBillType
	                                                FROM dbo.VchType 
	                                                WHERE Vchtype IN(230,223,234,9,14,34,6,11,234,45,222,7,8,17,4,35,24,211,12,226,221,36,100,66,225,235,236,132,134,131,133,125,84,85)
                                                ) T
                                                LEFT JOIN Belrator_BillName wb ON wb.BillType=T.EshBillType
                                                    ORDER BY  Vchtype");
            }
            else
            {
                //标准
                sb.Append(@"INSERT Belrator_BillNameGrasp(  BillTypeID, BillType, BillName )
                                                        SELECT T.Vchtype BillTypeID,t.EshBillType BillType,CASE WHEN wb.BillName IS NOT NULL THEN wb.BillName ELSE t.Name END BillName
                                                        FROM 
                                                        (  SELECT Name,Vchtype,
                                                            CASE WHEN Vchtype=34 THEN 'Buy'
                                                                WHEN Vchtype=230 THEN 'SendDifference'
                                                                WHEN Vchtype=212 THEN 'DistinctPick'
                                                                WHEN Vchtype=218 THEN 'SamePick'
                                                                WHEN Vchtype=6 THEN 'BuyBack'
                                                                WHEN Vchtype=223 THEN 'JoinBackOrder'
	                                                            WHEN Vchtype=234 THEN 'JoinPickBack'
                                                                WHEN Vchtype=9 THEN 'LoseBill'
                                                                WHEN Vchtype=14 THEN 'OverFlowBill'
	                                                            WHEN Vchtype=11 THEN 'Sale'
	                                                            WHEN Vchtype=45 THEN 'SaleBack'
	                                                            WHEN Vchtype=7 THEN 'BuyOrder'
	                                                            WHEN Vchtype=8 THEN 'SaleOrder'
	                                                            WHEN Vchtype=17 THEN 'SameMove'
	                                                            WHEN Vchtype=4 THEN 'CollectionBill'
	                                                            WHEN Vchtype=35 THEN 'CashBill'
	                                                            WHEN Vchtype=24 THEN 'SaleBackChange'
	                                                            WHEN Vchtype=211 THEN 'SendOrder'
	                                                            WHEN Vchtype=12 THEN 'Retail'
	                                                            WHEN Vchtype=36 THEN 'MoneyBill'
	                                                            WHEN Vchtype=100 THEN 'ShopRetail'
	                                                            WHEN Vchtype=66 THEN 'PayBill'
	                                                            WHEN Vchtype=221 THEN 'JoinOrder'
	                                                            WHEN Vchtype=222 THEN 'JoinPick'
	                                                            WHEN Vchtype=125 THEN 'Voucher'
                                                                WHEN Vchtype=84 THEN 'FixedAssetsBuy'
		                                                        WHEN Vchtype=85 THEN 'FixedAssetsSell'
	                                                            ELSE '' END AS EshBillType
                                                        FROM dbo.VchType 
                                                        WHERE Vchtype IN(4,6,7,8,9,11,12,14,17,24,34,35,36,45,66,84,85,100,125,211,212,218,221,222,223,230,234)
                                                    ) T
                                                    LEFT JOIN Belrator_BillName wb ON wb.BillType=T.EshBillType
                                                    ORDER BY  Vchtype");
            }
            // For each VchType code in the IN list, the inserted BillName is the matching
            // Belrator_BillName name when one exists; otherwise the VchType Name is used. For
            // example, code 11 maps to Sale and takes 销售出库 from the rows above.
            DbHelperSQL.ExecuteSql(sb.ToString());

            sb = new StringBuilder();
            // EditionName is either ALL or a comma-separated list of edition strings, as the Color
            // and Size rows show.
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('PType','PType','商品信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('UnitPrice','UnitPrice','价格信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('PTypeBarCode','PTypeBarCode','条码信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('BType','BType','客户供应商信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Employee','Employee','职员信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Stock','Stock','仓库信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Department','Department','部门信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Belrator_User','Belrator_User','操作员信息','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Belrator_UserLimit','Belrator_UserLimit','操作员权限','ALL');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Color','Color','颜色信息','FZPJV10,FZSII51orTop51,FZSII452,FZSJ32,FZSJ20,FZNetII64');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Size','Size','尺码信息','FZPJV10,FZSII51orTop51,FZSII452,FZSJ32,FZSJ20,FZNetII64');");
            sb.Append(" Insert Into Belrator_BasicInfoType(BasicInfoType,BasicInfoTable,BasicInfoName,EditionName)   Values('Belrator_ItemType','Belrator_ItemType','自定义配置项','ALL');");
            DbHelperSQL.ExecuteSql(sb.ToString());
            //临时添加，还原控制
            sb = new StringBuilder();
            // This runs after the seeding and the copy into Belrator_Sysdata, so it overrides the
            // '是' default seeded for SignMessage and any value already held for these keys.
            // BillBeforeSign is not seeded by this method; the update touches it only if a row
            // with that name already exists.
            sb.Append("  update belrator_sysdata set typevalues='否' where (typename='BillBeforeSign'  or typename='SubmitAutoSign'  or typename='SignMessage' )");
            // The count returned by ExecuteSql is reduced to a flag that is 1 only when more than
            // one row was updated. If the SubmitAutoSign and SignMessage rows both exist, 2 > 1
            // gives i = 1. If only one matching row exists, i = 0 and the method later returns
            // false.
            int i = DbHelperSQL.ExecuteSql(sb.ToString()) >1 ? 1 : 0; 

            sb = new StringBuilder();
            // Both statements run in one call. The DELETE produces no result set, so Tables[0]
            // holds the rows left after PromoPrice is removed.
            sb.Append(" DELETE Belrator_PricePriority WHERE PriceKey='PromoPrice';select  * from Belrator_PricePriority ");
            // Defaults are seeded only when the table ends up empty, so any existing priority rows
            // and their Sort order are kept untouched.
            if (DbHelperSQL.Query(sb.ToString()).Tables[0].Rows.Count == 0) {
                sb = new StringBuilder();
                // Sort values 1, 2 and 3 are passed as strings and give the order price tracking,
                // customer price, default price.
                sb.Append(" insert into Belrator_PricePriority(PriceKey,PriceName,Sort,Comment)  Values('PriceTrack','价格跟踪','1','');");
                sb.Append(" insert into Belrator_PricePriority(PriceKey,PriceName,Sort,Comment)  Values('BTypePrice','客户适用价','2','');");
                sb.Append(" insert into Belrator_PricePriority(PriceKey,PriceName,Sort,Comment)  Values('DefaultPrice','默认开单价','3','');");
                DbHelperSQL.ExecuteSql(sb.ToString());
            }
 
            //处理基本资料数据。
            InstallBase(EditionName);
            // InstallBase runs before this return, and its result does not feed into it. The value
            // returned depends only on the earlier sign-in update count.
            return i != 0;
        }
    }
}

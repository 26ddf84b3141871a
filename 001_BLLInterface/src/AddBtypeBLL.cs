/*
 * Forwards business-unit reads and writes to a BasePhoneInterface obtained from
 * PhoneInterfaceManger.getPhoneInterfaceVersion, then passes back or reshapes its result. GetData
 * and UploadData request the fixed version key "HHIIOrTop101". FzUploadData and AddBtype request
 * the version named by the caller's edition. GetData turns each returned row into a LookBtypee
 * holding three image values. AddBtype fills defaults for a missing pinyin name and STypeID before
 * forwarding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
	public class AddBtypeBLL
	{
		public List<LookBtypee> GetData(string DbName, string BTypeid)
		{
			BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion("HHIIOrTop101");
			List<LookBtypee> lbt = new List<LookBtypee>();
			DataTable dt = pi.GetData(DbName, BTypeid);
			// The row count is read once, so an empty table yields an empty list rather than null.
			int dtcount = dt.Rows.Count;
			for (int i = 0; i < dtcount; i++)
			{
				LookBtypee bt_zip = new LookBtypee();
				// A DBNull field turns into "" through ToString, so a row with no image gives an
				// empty string, not null.
				bt_zip.Image1 = dt.Rows[i]["Image1"].ToString().Trim();
				bt_zip.Image2 = dt.Rows[i]["Image2"].ToString().Trim();
				bt_zip.Image3 = dt.Rows[i]["Image3"].ToString().Trim();
				lbt.Add(bt_zip);
			}
			// The table is disposed only after every needed value has been copied into plain
			// strings.
			dt.Dispose();
			return lbt;
		}

		public bool UploadData(string DbName, string editionname, string BTypeID, string ETypeID, string OldAddress,
			string NewAddress, string UpdateReason, string Person, string Mobile, string Image1,
			string Image2, string Image3, string Longitude, string Latitude, string Distance,
			string LineID, string btypename, string phone,string priceType,string oldPriceType)
		{
			BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion("HHIIOrTop101");
			bool success = pi.UploadData(DbName, BTypeID, ETypeID, OldAddress, NewAddress, UpdateReason,
				Person, Mobile, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, btypename, phone, priceType, oldPriceType);
			return success;
		}

		public string FzUploadData(string DbName, string EditionName, string BTypeID_, string LoginID, string Address,
								   string Person, string Mobile, string BTypeName, string Phone, string Comment, string PriceTypeid,
									string UserCode, string NamePY,string STypeID)
		{
			BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
			string success = pi.fzUploadData(DbName, EditionName, BTypeID_, LoginID, Address, Person, Mobile, BTypeName, Phone, Comment, PriceTypeid,
				UserCode, NamePY, STypeID);
			return success;
		}
        /// <summary>
        /// 新增往来单位
        /// </summary>
        /// <returns></returns>
        public string AddBtype(string DbName, string editionname, string Parid,string UserCode,string FullName, string TelAndAddress, string LinkMan1,
            string LinkMobile1, string LinkTel1, string LinkComment1,string pricetype, string ETypeID,
                      string UpdateReason, string Image1, string Image2, string Image3,
                      string Longitude, string Latitude, string Distance, string LineID, string LoginId,
                      string GatherBTypeID,string NamePY,string STypeID)
        {
            BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
            // Null and empty inputs are treated alike. A missing NamePY becomes "" so the
            // interface never receives null, and a missing STypeID falls back to "00001".
            NamePY = string.IsNullOrEmpty(NamePY) ? "" : NamePY;
            STypeID = string.IsNullOrEmpty(STypeID) ? "00001" : STypeID;
            return pi.AddBtype(DbName, editionname, Parid, UserCode,FullName, TelAndAddress, LinkMan1,
            LinkMobile1, LinkTel1, LinkComment1, pricetype, ETypeID,
                     UpdateReason, Image1, Image2, Image3,
                     Longitude, Latitude, Distance, LineID, LoginId,
                      GatherBTypeID, NamePY, STypeID);
        }

        public string Trim(string zifu)
        {
            // This strips each listed punctuation character and keeps spaces and letters. For
            // example, "O'Neil (No.5)" loses the apostrophe, the period and both parentheses,
            // giving "ONeil No5". A null argument throws NullReferenceException.
            return zifu.Replace(",", "").Replace("'", "").Replace(";", "").Replace(":", "").Replace("/", "").Replace("?", "")
                       .Replace("<", "").Replace(">", "").Replace(".", "").Replace("#", "").Replace("%", "").Replace("%", "")
                       .Replace("^", "").Replace("//", "").Replace("@", "").Replace("(", "").Replace(")", "").Replace("*", "")
                       .Replace("~", "").Replace("`", "").Replace("$", "");
        }

		/// <summary>
		/// This holds the three image column values copied from one row returned by GetData.
		/// </summary>
		public class LookBtypee
		{
			public string Image1 { get; set; }
			public string Image2 { get; set; }
			public string Image3 { get; set; }
		}
	}
}

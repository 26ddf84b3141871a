/*
 * Creates a member card through the edition's interface after replacing a null Email, Comment,
 * Company, PWD or STypeID with "". These fields are changed on the caller's back object itself.
 */
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    public class InsertVipCardBLL
    {
        public string InsertVipCard(string DbName, string EditionName, Model.InsertVip back)
        {
            BasePhoneInterface ipInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            back.Email = string.IsNullOrEmpty(back.Email) ? "" : back.Email;
            back.Comment = string.IsNullOrEmpty(back.Comment) ? "" : back.Comment;
            back.Company = string.IsNullOrEmpty(back.Company) ? "" : back.Company;
            back.PWD = string.IsNullOrEmpty(back.PWD) ? "" : back.PWD;
            back.STypeID = string.IsNullOrEmpty(back.STypeID) ? "" : back.STypeID;
            return ipInterface.InsertVipCard(DbName, back);

        }

    }
}

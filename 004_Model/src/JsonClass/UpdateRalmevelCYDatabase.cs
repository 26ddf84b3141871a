using System.Data;

namespace Model.JsonClass
{
    /// <summary>
    /// The rows of one table for the phone's incremental download (ralmevel_**** tables), one
    /// class per table; DBUtility.PhoneInterface.UpdateRalmevelDatabase.GetRalmevelCYDatabase
    /// returns the one named by its table argument.
    /// </summary>
    public class UpdateRalmevelCYDatabase
    {
        /// <summary>
        /// Each wrapper holds exactly one DataTable. A name-based serializer writes the property
        /// name, not the wrapper's class name, as the key, so renaming a property changes the
        /// output.
        /// </summary>
        public class Btypes
        {
            public DataTable btype { get; set; }
        }

        public class ralmevel_brightt
        {
            public DataTable Belrator_BRight { get; set; }
        }

        public class ralmevel_prightt
        {
            public DataTable Belrator_PRight { get; set; }
        }

        public class Colorr
        {
            public DataTable Color { get; set; }
        }

        public class Sizee
        {
            /// <summary>
            /// SIZE keeps its upper-case spelling because the key follows the property name.
            /// </summary>
            public DataTable SIZE { get; set; }
        }

        public class sizegroupp
        {
            public DataTable sizegroup { get; set; }
        }

        public class SizeGroupRelationn
        {
            public DataTable SizeGroupRelation { get; set; }
        }

        public class PTypes
        {
            public DataTable PType { get; set; }
        }

        public class PTypeUnitt
        {
            public DataTable PTypeUnit { get; set; }
        }

        public class PTypeBarCodee
        {
            public DataTable PTypeBarCode { get; set; }
        }

        public class unitts
        {
            public DataTable Units { get; set; }
        }
    }
}

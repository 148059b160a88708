/*
 * Maps a certificate type record, an identifier with a name and audit fields, between ADO.NET rows
 * and objects. DataRowToModel reads one row by column name, DataTableToArray applies it to each
 * row in table order, and ListToTable writes a table with the same seven column names so its
 * result can be read back.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model
{
    [Serializable]
    public class CertificateType
    {
        public CertificateType()
        {


        }

        //Guid ID 
        public Guid ID { get; set; }
        //int DeleteSign 
        public int DeleteSign { get; set; }
        //string Creator 
        public string Creator { get; set; }
        //DateTime CreateTime 
        public DateTime CreateTime { get; set; }
        //string UpdateUser 
        public string UpdateUser { get; set; }
        //DateTime? UpdateTime 
        public DateTime? UpdateTime { get; set; }
        //string Name 
        public string Name { get; set; }


        /// <summary>
        /// A DBNull in ID, DeleteSign or CreateTime throws InvalidCastException because those
        /// targets are not nullable. A DBNull in Creator, UpdateUser, UpdateTime or Name becomes
        /// null. A missing column throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CertificateType, new()
        {

            T model = new T();
            model.ID = row.Field<Guid>("ID");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.Name = row.Field<string>("Name");

            return model;
        }

        /// <summary>
        /// Index i of the result comes from row i, and an empty table yields an empty array.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : CertificateType, new()
        {
            T[] arr = new T[dt.Rows.Count];
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return arr;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CertificateType
        {

            DataTable dt = new DataTable();

            //Guid ID 
            dt.Columns.Add("ID", typeof(Guid));
            //int DeleteSign 
            dt.Columns.Add("DeleteSign", typeof(int));
            //string Creator 
            dt.Columns.Add("Creator", typeof(string));
            //DateTime CreateTime 
            dt.Columns.Add("CreateTime", typeof(DateTime));
            //string UpdateUser 
            dt.Columns.Add("UpdateUser", typeof(string));
            //DateTime UpdateTime 
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            //string Name 
            dt.Columns.Add("Name", typeof(string));

            foreach (var model in list)
            {
                // A null UpdateTime is written as DBNull. Unset value-type fields are written as
                // their defaults instead, so a never-set CreateTime is stored as DateTime.MinValue
                // and reads back without error.
                var row = dt.NewRow();
                //Guid ID 
                row.SetField<Guid>("ID", model.ID);
                //int DeleteSign 
                row.SetField<int>("DeleteSign", model.DeleteSign);
                //string Creator 
                row.SetField<string>("Creator", model.Creator);
                //DateTime CreateTime 
                row.SetField<DateTime>("CreateTime", model.CreateTime);
                //string UpdateUser 
                row.SetField<string>("UpdateUser", model.UpdateUser);
                //DateTime? UpdateTime 
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                //string Name 
                row.SetField<string>("Name", model.Name);

                dt.Rows.Add(row);
            }
            return dt;
        }


    }
}

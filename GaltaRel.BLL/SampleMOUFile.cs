using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the sample MOU file data layer and maps its DataTable rows to entity objects; every
    /// write method passes the data layer's long result straight back to the caller.
    /// </summary>
    public class SampleMOUFile
    {
        GaltaRel.DAL.SampleMOUFile _SampleMOUFile = new GaltaRel.DAL.SampleMOUFile();

        #region "Insert/Update/delete"

        /// <summary>
        /// 1 inserted, 2 updated, 0 nothing written (also for a null entity). Doc goes in as the
        /// upload's extension (or "NA" without a file) and comes back as the file name to save
        /// the upload under (or "NA").
        /// </summary>
        public long InsertSampleMOUFile(GaltaRel.Entities.SampleMOUFile objSampleMOUFile, ref string Doc)
        {
            long Status = 0;
            if (objSampleMOUFile != null)
            {
                Status = _SampleMOUFile.InsertSampleMOUFile(objSampleMOUFile, ref Doc);
            }
            return Status;
        }

        /// <summary>
        /// Switches the file's IsActive; switching one on switches the others off.
        /// </summary>
        public long UpdateSampleMOUFileStatus(long Id)
        {
            long Status = 0;
            if (Id != 0)
            {
                Status = _SampleMOUFile.UpdateSampleMOUFileStatus(Id);
            }
            return Status;
        }

        public long DeleteSampleMOUFile(long Id)
        {
            long Status = 0;
            if (Id != 0)
            {
                Status = _SampleMOUFile.DeleteSampleMOUFile(Id);
            }
            return Status;
        }

        #endregion

        #region "Select"

        /// <summary>
        /// If the requested page comes back empty and PageNo is above 1, the previous page is
        /// fetched once (e.g. after deleting the last row of the last page).
        /// </summary>
        public List<GaltaRel.Entities.SampleMOUFile> GetSampleMOUFileListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtSampleMOUFile = _SampleMOUFile.GetSampleMOUFileListByVariable(Search, Sort, PageNo, Items, ref Total);
            if (dtSampleMOUFile.Rows.Count == 0 && PageNo > 1)
            {
                dtSampleMOUFile = _SampleMOUFile.GetSampleMOUFileListByVariable(Search, Sort, PageNo - 1, Items, ref Total);
            }
            return MapRows(dtSampleMOUFile);
        }

        /// <summary>
        /// All files, active ones first; callers attach the first active one.
        /// </summary>
        public List<GaltaRel.Entities.SampleMOUFile> GetSampleMOUFileList(ref int status)
        {
            DataTable dtSampleMOUFile = _SampleMOUFile.GetSampleMOUFileList(ref status);
            return MapRows(dtSampleMOUFile);
        }

        /// <summary>
        /// A blank entity (Id 0) when the Id is not found; status is 1 when found, else 0.
        /// </summary>
        public GaltaRel.Entities.SampleMOUFile GetSampleMOUFileListById(long Id, ref int status)
        {
            DataTable dtSampleMOUFile = _SampleMOUFile.GetSampleMOUFileListById(Id, ref status);
            var objSampleMOUFile = new GaltaRel.Entities.SampleMOUFile();
            if (dtSampleMOUFile.Rows.Count == 1)
            {
                objSampleMOUFile = MapRow(dtSampleMOUFile.Rows[0]);
            }
            return objSampleMOUFile;
        }

        #endregion

        private static List<GaltaRel.Entities.SampleMOUFile> MapRows(DataTable dtSampleMOUFile)
        {
            List<GaltaRel.Entities.SampleMOUFile> arSampleMOUFile = new List<GaltaRel.Entities.SampleMOUFile>();
            if (dtSampleMOUFile != null)
            {
                foreach (DataRow dr in dtSampleMOUFile.Rows)
                {
                    arSampleMOUFile.Add(MapRow(dr));
                }
            }
            return arSampleMOUFile;
        }

        private static GaltaRel.Entities.SampleMOUFile MapRow(DataRow dr)
        {
            GaltaRel.Entities.SampleMOUFile objSampleMOUFile = new GaltaRel.Entities.SampleMOUFile();
            objSampleMOUFile.Id = dr["Id"] != DBNull.Value ? Convert.ToInt64(dr["Id"]) : 0;
            objSampleMOUFile.Documenturl = dr["DocumentUrl"] != DBNull.Value ? dr["DocumentUrl"].ToString() : null;
            objSampleMOUFile.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
            objSampleMOUFile.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objSampleMOUFile.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
            return objSampleMOUFile;
        }
    }
}

using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the roles data layer and maps its DataTable rows to entity objects; every write
    /// method passes the data layer's long result straight back to the caller. The total or the
    /// status comes back through out parameters, as the roles pages call them.
    /// </summary>
    public class Roles
    {
        GaltaRel.DAL.Roles _Roles = new GaltaRel.DAL.Roles();

        #region "Insert/Update/delete"

        /// <summary>
        /// RoleId 0 inserts (1), otherwise updates (2); 3 = name taken. A null entity yields 0.
        /// </summary>
        public long InsertRoles(GaltaRel.Entities.Roles objRoles)
        {
            long Status = 0;
            if (objRoles != null)
            {
                Status = _Roles.InsertRoles(objRoles);
            }
            return Status;
        }

        /// <summary>
        /// 1 = deleted, 3 = still held by users, 0 = not found. An Id of 0 never reaches the data
        /// layer.
        /// </summary>
        public long DeleteRoles(long RoleId)
        {
            long Status = 0;
            if (RoleId != 0)
            {
                Status = _Roles.DeleteRoles(RoleId);
            }
            return Status;
        }

        public long UpdateRolesStatus(long RoleId)
        {
            return _Roles.UpdateRolesStatus(RoleId);
        }

        public long UpdateRolesDisplayOrder(long RoleId, long OrderNo)
        {
            return _Roles.RolesUpdateOrderBy(RoleId, OrderNo);
        }

        #endregion

        #region "Select"

        /// <summary>
        /// If the requested page comes back empty and PageNo is above 1, the previous page is
        /// fetched once. Total is overwritten by whichever call ran last.
        /// </summary>
        public List<GaltaRel.Entities.Roles> GetRolesListByVariable(string Search, string Sort, int PageNo, int Items, out int Total)
        {
            Total = 0;
            DataTable dtRoles = _Roles.GetRolesListByVariable(Search, Sort, PageNo, Items, ref Total);
            List<GaltaRel.Entities.Roles> arRoles = new List<GaltaRel.Entities.Roles>();
            if (dtRoles.Rows.Count == 0 && PageNo > 1)
            {
                dtRoles = _Roles.GetRolesListByVariable(Search, Sort, PageNo - 1, Items, ref Total);
            }
            if (dtRoles.Rows.Count != 0)
            {
                foreach (DataRow dr in dtRoles.Rows)
                {
                    arRoles.Add(MapRole(dr));
                }
            }
            return arRoles;
        }

        /// <summary>
        /// A blank entity with RoleId 0 unless exactly one row comes back; status is the data
        /// layer's answer (1 = found).
        /// </summary>
        public GaltaRel.Entities.Roles GetRolesListById(long RoleId, out int status)
        {
            status = 0;
            DataTable dtRoles = _Roles.GetRolesListById(RoleId, ref status);
            var objRoles = new GaltaRel.Entities.Roles();
            if (dtRoles.Rows.Count == 1)
            {
                objRoles = MapRole(dtRoles.Rows[0]);
            }
            return objRoles;
        }

        /// <summary>
        /// The role with this name, or a blank entity (RoleId 0, RoleName null) when there is
        /// none; status is the data layer's answer (1 = found).
        /// </summary>
        public GaltaRel.Entities.Roles GetRolesByName(string RoleName, out int status)
        {
            status = 0;
            var objRoles = new GaltaRel.Entities.Roles();
            if (RoleName != null && RoleName.Trim() != "")
            {
                DataTable dtRoles = _Roles.GetRolesByName(RoleName.Trim(), ref status);
                if (dtRoles.Rows.Count == 1)
                {
                    objRoles = MapRole(dtRoles.Rows[0]);
                }
            }
            return objRoles;
        }

        private static GaltaRel.Entities.Roles MapRole(DataRow dr)
        {
            GaltaRel.Entities.Roles objRoles = new GaltaRel.Entities.Roles();
            objRoles.RoleId = dr["RoleId"] != DBNull.Value ? Convert.ToInt64(dr["RoleId"].ToString()) : 0;
            objRoles.RoleName = dr["RoleName"] != DBNull.Value ? dr["RoleName"].ToString() : null;
            objRoles.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
            objRoles.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objRoles.UpdatedTime = dr["UpdatedTime"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedTime"]) : DateTime.MinValue;
            return objRoles;
        }

        #endregion
    }
}

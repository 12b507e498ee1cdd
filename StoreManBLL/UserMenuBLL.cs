using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class UserMenuBLL
    {
        public List<ModUserMenu> GetUserMenu(string userCode)
        {
            throw new NotImplementedException();
        }

        public bool InsertUserMenu(List<ModUserMenu> lstMenu)
        {
            throw new NotImplementedException();
        }
    }
}

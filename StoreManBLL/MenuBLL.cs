using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class MenuBLL
    {
        public List<ModMenu> GetListMenu(string isType)
        {
            throw new NotImplementedException();
        }
    }
}

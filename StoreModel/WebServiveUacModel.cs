/*
 * Reply shape with a success flag and a list of role entries, each holding one cn string.
 */
using System.Collections.Generic;

namespace StoreModel.WebServiveUacModel
{
    public class WebServiveUac
    {
        public List<WebServiveUac_Role> result { get; set; }
        public bool success { get; set; }
    }

    public class WebServiveUac_Role
    {
        public string cn { get; set; }
    }
}

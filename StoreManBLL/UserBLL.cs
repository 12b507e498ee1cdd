using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class UserBLL
    {
        public bool ExistUser(User user)
        {
            throw new NotImplementedException();
        }

        public User GetUserCounterCode(User user)
        {
            throw new NotImplementedException();
        }

        public string GetUserCounterCode(string userCode)
        {
            throw new NotImplementedException();
        }

        public List<ModUserCounter> GetUserCounter(string userCode)
        {
            throw new NotImplementedException();
        }

        public bool CheckUser(User user)
        {
            throw new NotImplementedException();
        }

        public bool InsertUser(User user)
        {
            throw new NotImplementedException();
        }

        public bool UpdateUserPWD(User user)
        {
            throw new NotImplementedException();
        }

        public List<User> SelectlistUser(string userCode, string userName, string storeCode)
        {
            throw new NotImplementedException();
        }

        public List<User> SelectlistUser(string userCode, string userName, string storeCode, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<User> GetlistUser(string userCode, string userName)
        {
            throw new NotImplementedException();
        }

        public int InsertUserCounterCode(string userCode, List<ModUserCounter> lstCounter)
        {
            throw new NotImplementedException();
        }

        public bool UpdateUserIsAllCheck(User user)
        {
            throw new NotImplementedException();
        }
    }
}

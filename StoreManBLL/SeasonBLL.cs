/*
 * Declares an empty class SeasonBLL with no members.
 */
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class SeasonBLL
    {

    }
}

using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class Utility_dashboard
    {
        public DataTable dammi_dashboard_auto(string ip) { throw new NotImplementedException(); }
    }
}

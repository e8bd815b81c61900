using System;
using System.Data;

namespace VodaPclib
{
    public class Utility_dashboard
    {
        /// <summary>
        /// A row per shop: online, its last syncs and today's sales and takings; a shop that can't
        /// be reached shows no sales.
        /// </summary>
        public DataTable dammi_dashboard_auto(string ip)
        {
            DataTable dt = DB_Utility.leggi("DASHBOARD", "npuntocassa", ip, "select numcodice,nomecentro,ragionesociale,online,ultima_sincro,ultima_sincro_server,nomedb,iplocal from daticentri order by numcodice");
            dt.Columns.Add("vendite", typeof(long));
            dt.Columns.Add("incasso", typeof(decimal));
            foreach (DataRow r in dt.Rows)
            {
                try
                {
                    DataTable oggi = DB_Utility.leggi("", r["nomedb"] + "", r["iplocal"] + "", "select count(distinct id) as vendite,coalesce(sum(quantita*prezzo),0) as incasso from vendite where date(data)=curdate()");
                    r["vendite"] = oggi.Rows[0]["vendite"];
                    r["incasso"] = oggi.Rows[0]["incasso"];
                }
                catch (Exception) { }
            }
            return dt;
        }
    }
}

/*
 * Hands out fidelity card numbers from the central database.
 */
using System;
using System.Data;

namespace VodaPclib
{
    public class fidelity
    {
        string ip = "";

        public fidelity(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
        }

        /// <summary>
        /// Hands out the next fidelity card number.
        /// </summary>
        public string dammi_fidelitycard()
        {
            // The insert and last_insert_id run in one command on one connection, so the number
            // returned is the id MySQL generated for this very row, as a string.
            return Convert.ToString(DB_Utility.valore("npuntocassa", ip, "insert into fidelity(data) values(now());select last_insert_id()"));
        }
    }
}

/*
 * Reads from the central npuntocassa database the JIT invoices that other shops issued to one
 * shop, naming each issuer from daticentri.
 */
using System;
using System.Data;

namespace VodaPclib
{
    public class Jit
    {
        string ip = "";

        public Jit(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
        }

        /// <summary>
        /// The JIT invoices that other shops issued to codice_pdv in dal..al.
        /// </summary>
        public DataTable dammi_jit_daaltripdv(string dal, string al, int codice_pdv)
        {
            // The left join keeps an invoice whose issuer is missing from daticentri, with
            // emittente null; dal and al are cut to their date, and between includes both bounds.
            return DB_Utility.leggi("jit", "npuntocassa", ip, "select j.id,j.idcentro,j.idcentro_emittente,d.nomecentro as emittente,j.data,j.numero,j.totale from fatture_jit as j " +
                "left join daticentri as d on d.numcodice=j.idcentro_emittente where j.idcentro=@idcentro and j.idcentro_emittente<>@idcentro and j.data between @dal and @al order by j.data,j.id",
                "@idcentro", codice_pdv, "@dal", Convert.ToDateTime(dal).Date, "@al", Convert.ToDateTime(al).Date);
        }
    }
}

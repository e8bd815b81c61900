using System;
using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// Targets (premi): a prize for a shop, or an operator, that sells soglia lines of a type.
    /// </summary>
    public class target
    {
        string ip = "";
        DataTable elenco_negozi;

        public target(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        /// <summary>
        /// The targets valid today.
        /// </summary>
        public DataTable target_2
        {
            get { return DB_Utility.leggi("Target", "npuntocassa", ip, "select * from premi where curdate() between dal and al order by id"); }
        }

        /// <summary>
        /// Per shop of the list (only the one named magazzino when it is a shop, unless the target is of
        /// tipo_soglia 'A', which counts every shop of the list) and, when asked,
        /// per operator too: the lines of type codice_target sold in dal..al (inizio..fine for a target
        /// of tipo_soglia 'A'), the threshold and the prize once reached.
        /// </summary>
        public DataSet getAvanzamentoTarget_sudata(string magazzino, string dal, string al, string id_target, string codice_target, string inizio_target, string fine_target, bool avanzamento_dipendenti)
        {
            DataTable premio = DB_Utility.leggi("PREMIO", "npuntocassa", ip, "select * from premi where id=@id", "@id", id_target);
            bool verticalizzato = premio.Rows.Count > 0 && (premio.Rows[0]["tipo_soglia"] + "").Equals("A");
            if (verticalizzato)
            {
                dal = inizio_target;
                al = fine_target;
            }
            decimal soglia = premio.Rows.Count > 0 ? Convert.ToDecimal(premio.Rows[0]["soglia"]) : 0;
            decimal valore_premio = premio.Rows.Count > 0 ? Convert.ToDecimal(premio.Rows[0]["premio"]) : 0;
            bool un_negozio = !verticalizzato && elenco_negozi.Select("nomecentro='" + magazzino.Replace("'", "''") + "'").Length > 0;

            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable("AVANZAMENTO"));
            ds.Tables.Add(new DataTable("DIPENDENTI"));
            foreach (DataRow negozio in elenco_negozi.Rows)
            {
                if (un_negozio && !magazzino.Equals(negozio["nomecentro"] + "")) continue;
                foreach (DataTable risultato in ds.Tables)
                {
                    bool per_operatore = risultato.TableName.Equals("DIPENDENTI");
                    if (per_operatore && !avanzamento_dipendenti) continue;
                    DataTable dt = DB_Utility.leggi(risultato.TableName, negozio["nomedb"] + "", negozio["iplocal"] + "", "select @numcodice as numcodice,@nomecentro as nomecentro," +
                        (per_operatore ? "idoperatore,operatore," : "") + "coalesce(sum(quantita),0) as venduti from vendite where tipologia=@tipologia and date(data) between @dal and @al" +
                        (per_operatore ? " group by idoperatore,operatore order by idoperatore" : ""),
                        "@numcodice", negozio["numcodice"] + "", "@nomecentro", negozio["nomecentro"] + "", "@tipologia", codice_target,
                        "@dal", Convert.ToDateTime(dal).Date, "@al", Convert.ToDateTime(al).Date);
                    dt.Columns.Add("soglia", typeof(decimal));
                    dt.Columns.Add("premio", typeof(decimal));
                    foreach (DataRow r in dt.Rows)
                    {
                        r["soglia"] = soglia;
                        r["premio"] = Convert.ToDecimal(r["venduti"]) >= soglia ? valore_premio : 0;
                    }
                    risultato.Merge(dt);
                }
            }
            return ds;
        }
    }
}

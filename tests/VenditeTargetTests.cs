/*
 * Tests the sales, operator-change, target, JIT, used-article and dashboard services against fixed
 * fixture data. oggi and ieri give today and yesterday in yyyy-MM-dd form. Righe flattens a table
 * into "a/b/c" strings so that whole result sets, in row order, can be compared in one assertion.
 * Avanzamento calls the target-progress service with yesterday and today as fixed periods and
 * decompresses the result into a DataSet.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

public class VenditeTargetTests
{
    static readonly string oggi = DateTime.Today.ToString("yyyy-MM-dd");
    static readonly string ieri = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

    /// <summary>
    /// Each row gives the values of the named columns joined by "/". For example, a row with id 1,
    /// codice TEL1 and pagamento CONTANTI gives "1/TEL1/CONTANTI". Row order is kept, and null or
    /// DBNull values become empty text.
    /// </summary>
    static string[] Righe(DataTable dt, params string[] colonne)
    {
        return dt.Rows.Cast<DataRow>().Select(r => string.Join("/", colonne.Select(c => r[c] + ""))).ToArray();
    }

    [Fact]
    public void VenditeEsteseDelGiornoConPagamento()
    {
        Assert.Equal(new[] { "1/TEL1/CONTANTI", "1/ACC1/CONTANTI", "2/ACC1/POS" }, Righe(Db.Servizio().dammi_vendite_estese(oggi, 1, "").Tables[0], "id", "codice", "pagamento"));
        // A non-empty third argument of "6" leaves only sale 2.
        Assert.Equal(new[] { "2/ACC1/POS" }, Righe(Db.Servizio().dammi_vendite_estese(oggi, 1, "6").Tables[0], "id", "codice", "pagamento"));
    }

    [Fact]
    public void ModificaOperatoreRegistraChiLaFa()
    {
        // An empty string is the success result. The log row then records the old operator, the
        // new one and who made the change.
        Assert.Equal("", Db.Servizio().modifica_operatore("1", "2", "8", "6", "Marco", "Sara", "5", "Luca"));
        Assert.Equal("6/Sara", Db.Valore("select concat(idoperatore,'/',operatore) from test_neg2.vendite where id=1"));
        Assert.Equal("8/6/5/Luca", Db.Valore("select concat(idoperatore_vecchio,'/',idoperatore_nuovo,'/',idoperatore_modifica,'/',operatore_modifica) from test_neg2.log_modifiche_operatore where idvendita=1"));
    }

    [Fact]
    public void ElencoTargetValidiOggi()
    {
        DataTable dt = Db.Servizio().dammi_elenco_target(Db.Servizio().elenco_negozi("6"));
        Assert.Equal("Target", dt.TableName);
        // Only targets valid today come back, and they come back in id order.
        Assert.Equal(new[] { "1", "2" }, Righe(dt, "id"));
    }

    static DataSet Avanzamento(string magazzino, string id_target, string codice, string idoperatore, bool dipendenti)
    {
        // The service returns compressed data, which DecompressData turns into a DataSet with the
        // AVANZAMENTO and, when asked, DIPENDENTI tables.
        return CompressData.CompressData.DecompressData(Db.Servizio().dammi_avanzamento_target_sudata(magazzino, ieri, ieri, id_target, codice, ieri, oggi, idoperatore, dipendenti));
    }

    [Fact]
    public void AvanzamentoTargetPerNegozioEOperatore()
    {
        // Target 1 counts dal..al (yesterday): nothing sold, no prize.
        Assert.Equal(new[] { "1/0/0", "2/0/0" }, Righe(Avanzamento("", "1", "IMEI", "", false).Tables["AVANZAMENTO"], "numcodice", "venduti", "premio"));
        // Target 2 is of tipo_soglia 'A': its own dates (through today) count, and shop 1 reaches 3.
        DataSet ds = Avanzamento("", "2", "APP", "", true);
        Assert.Equal(new[] { "1/3/3.00/30.00", "2/1/3.00/0" }, Righe(ds.Tables["AVANZAMENTO"], "numcodice", "venduti", "soglia", "premio"));
        Assert.Contains("1/6/2", Righe(ds.Tables["DIPENDENTI"], "numcodice", "idoperatore", "venduti"));

        // A magazzino of "$RETE B$" limits the report to shops of that company, which here is only
        // shop 2.
        Assert.Equal(new[] { "2" }, Righe(Avanzamento("$RETE B$", "2", "APP", "", false).Tables["AVANZAMENTO"], "numcodice"));
        // Asked for one shop, a target of tipo_soglia 'A' counts every shop of its company, any other that shop alone.
        Db.Valore("update daticentri set ragionesociale='RETE A' where numcodice=2");
        // The finally block puts shop 2 back into RETE B even if an assertion fails, so the checks
        // after it see the original companies.
        try
        {
            Assert.Equal(new[] { "1/3", "2/1" }, Righe(Avanzamento("Negozio Uno", "2", "APP", "", false).Tables["AVANZAMENTO"], "numcodice", "venduti"));
            Assert.Equal(new[] { "1" }, Righe(Avanzamento("Negozio Uno", "1", "IMEI", "", false).Tables["AVANZAMENTO"], "numcodice"));
        }
        finally { Db.Valore("update daticentri set ragionesociale='RETE B' where numcodice=2"); }
        // Passing operator "5" keeps only shop 1. Passing operator "6" together with RETE B gives
        // shop 2.
        Assert.Equal(new[] { "1" }, Righe(Avanzamento("", "2", "APP", "5", false).Tables["AVANZAMENTO"], "numcodice"));
        Assert.Equal(new[] { "2" }, Righe(Avanzamento("$RETE B$", "2", "APP", "6", false).Tables["AVANZAMENTO"], "numcodice"));
        // A company with none of the operator's shops reports nothing.
        Assert.Empty(Avanzamento("$RETE C$", "2", "APP", "6", false).Tables["AVANZAMENTO"].Rows);
    }

    [Fact]
    public void JitSoloDaAltriNegoziNeiGiorni()
    {
        // Only the JIT from another shop falls inside the two days for shop 1.
        Assert.Equal(new[] { "1/Negozio Due" }, Righe(Db.Servizio().dammi_jit_daaltripdv(ieri, oggi, 1), "id", "emittente"));
    }

    [Fact]
    public void NuovoArticoloUsato()
    {
        // The service returns 1 for a new article and 0 when the code already exists in that shop.
        // A wrong password gives -1.
        Assert.Equal(1, Db.Servizio().nuovo_articolo_usato("<password>", "1", "USATO1", "Telefono usato", "0", "22", 120.5, "1", "USATO", "1"));
        // The price is stored with two decimals, so 120.5 reads back as 120.50.
        Assert.Equal("Telefono usato/120.50", Db.Valore("select concat(descrizione,'/',prezzo) from test_neg1.articolo where codice='USATO1'"));
        Assert.Equal(0, Db.Servizio().nuovo_articolo_usato("<password>", "1", "USATO1", "Altro", "0", "22", 99, "1", "USATO", "1"));
        Assert.Equal(-1, Db.Servizio().nuovo_articolo_usato("x", "1", "USATO2", "Altro", "0", "22", 99, "1", "USATO", "1"));
    }

    [Fact]
    public void DashboardUnaRigaPerNegozio()
    {
        // The dashboard has one row per shop with the number of sales and the takings. A wrong
        // password gives an empty table.
        Assert.Equal(new[] { "1/2/358.70", "2/1/19.90" }, Righe(Db.Servizio().dammi_dashboard_auto("<password>"), "numcodice", "vendite", "incasso"));
        Assert.Equal(0, Db.Servizio().dammi_dashboard_auto("x").Rows.Count);
    }
}

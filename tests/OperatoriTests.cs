/*
 * Checks Service1's operator calls on the seeded data: login, the shops an operator may see, the
 * day's sales and takings, piggy banks, appointments and transfer requests. Dates are passed as
 * yyyy-MM-dd text built from today.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

public class OperatoriTests
{
    static readonly string oggi = DateTime.Today.ToString("yyyy-MM-dd");

    static string[] Colonna(DataTable dt, string colonna)
    {
        return dt.Rows.Cast<DataRow>().Select(r => r[colonna] + "").ToArray();
    }

    [Fact]
    public void LoginDaIdNomeECognome()
    {
        // Login fills id, nome and cognome; login_new2 returns the same operator, and a wrong
        // password gives null.
        VodaPclib.operatori op = Db.Servizio().login("sara", "pwd2");
        Assert.Equal("6/Sara/Neri", op.id + "/" + op.nome + "/" + op.cognome);
        Assert.Equal("5", Db.Servizio().login_new2("luca", "pwd1").id);
        Assert.Null(Db.Servizio().login("sara", "sbagliata"));
    }

    [Fact]
    public void NegoziSoloDelleRetiDellOperatore()
    {
        // Operator 5 sees only shop 1, and operator 6 sees shops 1 and 2.
        Assert.Equal(new[] { "1" }, Colonna(Db.Servizio().elenco_negozi("5"), "numcodice"));
        Assert.Equal(new[] { "1", "2" }, Colonna(Db.Servizio().elenco_negozi("6"), "numcodice"));
    }

    [Fact]
    public void VenditeEIncassoDelGiorno()
    {
        // Shop 1 has 2 sales for 358.70 and shop 2 one for 19.90; by classification, shop 1's
        // 299.00 and 59.70 add up to the same 358.70.
        DataTable dt = Db.Servizio().vendite("6", oggi);
        Assert.Equal(new[] { "2/358.70", "1/19.90" }, dt.Rows.Cast<DataRow>().Select(r => r["vendite"] + "/" + r["incasso"]).ToArray());
        DataTable cl = Db.Servizio().vendite_classificazione(oggi, Db.Servizio().elenco_negozi("6")).Tables[0];
        Assert.Equal(new[] { "1/ACCESSORI/59.70", "1/TELEFONIA/299.00", "2/ACCESSORI/19.90" },
            cl.Rows.Cast<DataRow>().Select(r => r["numcodice"] + "/" + r["classificazione"] + "/" + r["incasso"]).ToArray());
    }

    [Fact]
    public void SalvadanaiConVendutiEMaturato()
    {
        // Over the last three days, two piggy banks sold 3 units each, and maturato is premio
        // times venduti, so their prizes are 2.00 and 1.00 per unit.
        string dal = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
        DataTable dt = Db.Servizio().salvadanai(dal, oggi, Db.Servizio().elenco_negozi("5")).Tables[0];
        Assert.Equal(new[] { "3/6.00", "3/3.00" }, dt.Rows.Cast<DataRow>().Select(r => r["venduti"] + "/" + r["maturato"]).ToArray());

        // Counting only employee 6 in shop 1 and only active piggy banks: Cover natale has 2
        // units, worth 4.00.
        dt = Db.Tabella(Db.Servizio().dammi_salvadanai_davisualizzare(1, 6, dal, oggi, true));
        Assert.Equal("Cover natale/2/4.00", dt.Rows.Cast<DataRow>().Select(r => r["descrizione"] + "/" + r["venduti"] + "/" + r["maturato"]).Single());
    }

    [Fact]
    public void AppuntamentiPerLavoratiEContatto()
    {
        // A last argument of 0 gives open appointments and 1 worked ones; with contact 1 of shop 1
        // and an earlier start date, an older appointment appears as well.
        Assert.Equal(new[] { "richiamare", "preventivo" }, Colonna(Db.Servizio().dammi_appuntamenti_negozio("1", oggi, oggi, "", "", 0), "note"));
        Assert.Equal(new[] { "fatto" }, Colonna(Db.Servizio().dammi_appuntamenti_negozio("1", oggi, oggi, "", "", 1), "note"));
        Assert.Equal(new[] { "vecchio", "richiamare" }, Colonna(Db.Servizio().dammi_appuntamenti_negozio("1", "2026-01-01", oggi, "1", "1", 0), "note"));
    }

    [Fact]
    public void RichiesteDiTrasferimento()
    {
        // Operator 5 sees requests 1 and 4 of shop 1, and operator 6 sees three requests.
        Assert.Equal(new[] { "1/1", "4/1" }, Db.Servizio().dammi_richiestetrasferimento("5").Rows.Cast<DataRow>().Select(r => r["id"] + "/" + r["idcentro"]).ToArray());
        Assert.Equal(3, Db.Servizio().dammi_richiestetrasferimento("6").Rows.Count);

        // Request 1's lines show availability: 1 for TEL1 and 0 for GIFT50.
        DataTable righe = Db.Servizio().dammi_dettagli_richiestetrasferimento("1", "5", "1", "2");
        Assert.Equal(new[] { "TEL1/1", "GIFT50/0" }, righe.Rows.Cast<DataRow>().Select(r => r["codice"] + "/" + r["disponibilita"]).ToArray());

        // Unlocking request 1 sets stato 1 with the operator and note, and only the first call
        // succeeds.
        Assert.True(Db.Servizio().sblocca_richiesta_trasferimento("1", "1", "5", "Luca", "ok"));
        Assert.Equal("1/Luca/ok", Db.Valore("select concat(stato,'/',operatore_lavora,'/',note) from richieste_trasferimento where id=1 and idcentro=1"));
        Assert.False(Db.Servizio().sblocca_richiesta_trasferimento("1", "1", "5", "Luca", "ok"));

        // Cancelling returns an empty string and sets stato -1; a second cancel returns a message.
        Assert.Equal("", Db.Servizio().annulla_richiesta_trasferimento("4", "1", "5"));
        Assert.Equal(-1, Db.Valore("select stato from richieste_trasferimento where id=4 and idcentro=1"));
        Assert.NotEqual("", Db.Servizio().annulla_richiesta_trasferimento("4", "1", "5"));
    }
}

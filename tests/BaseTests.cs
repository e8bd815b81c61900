/*
 * Runs Service1 in process against a test MySQL database and checks what it returns. Calls go
 * through the Db helpers. Db.Servizio sets a fresh HttpContext for each call. Db.Valore runs raw
 * SQL to set up or read rows. Db.Negozi and CompressData pack shop lists and unpack the compressed
 * DataSets. Where a test changes seed rows, it restores them before asserting, so the next tests
 * see the same data even if an assert fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

public class BaseTests
{
    [Fact]
    public void Test2DaLaPortaMysqlDellUrl()
    {
        // Db.Servizio sets a request URL on port 8080 and the service reports 3306, while a
        // request on port 82 gives 3308, so the MySQL port follows the port of the request URL.
        Assert.Equal("3306", Db.Servizio().test2());
        // HttpContext.Current is set by hand here, because Db.Servizio would put back the 8080
        // URL.
        System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost:82/Service1.asmx", ""), new System.Web.HttpResponse(TextWriter.Null));
        Assert.Equal("3308", new WS_SERVER_CLIENTE.Service1().test2());
    }

    [Fact]
    public void TestConnessioneViaSoapDaNginx()
    {
        // Posts a raw SOAP envelope to whatever host answers on port 8080, so this test needs that
        // host running, unlike the in-process calls elsewhere.
        WebClient wc = new WebClient();
        wc.Headers["Content-Type"] = "text/xml; charset=utf-8";
        // The SOAPAction header, quotes included, selects the test_connessione operation in the
        // tempuri.org namespace.
        wc.Headers["SOAPAction"] = "\"http://tempuri.org/test_connessione\"";
        string risposta = wc.UploadString("http://localhost:8080/Service1.asmx",
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><test_connessione xmlns=\"http://tempuri.org/\" /></soap:Body></soap:Envelope>");
        Assert.Contains("<test_connessioneResult>OK</test_connessioneResult>", risposta);
    }

    [Fact]
    public void PdfFatturaJitLeggeIlFileDelDb()
    {
        // A temp file holds known bytes; the fatture_jit row stores the file's path, and the
        // service must return the same bytes.
        string pdf = Path.GetTempFileName();
        File.WriteAllBytes(pdf, new byte[] { 37, 80, 68, 70, 1, 2 });
        // Deleting id 7 first lets the test run again without a duplicate key.
        Db.Valore("delete from fatture_jit where id=7; insert into fatture_jit(id,idcentro,idcentro_emittente,data,numero,totale,pdf) values(7,1,1,curdate(),'7/J',10,'" + pdf + "')");
        Assert.Equal(new byte[] { 37, 80, 68, 70, 1, 2 }, Db.Servizio().dammi_pdf_fattura_jit("7", "1"));
    }

    [Fact]
    public void DispoCentriPerNegozioConImeiPrenotabili()
    {
        // Every shop is marked online and just synced, so both the stock table and the IMEI table
        // come back for all of them.
        Db.Valore("update daticentri set online=1, ultima_sincro=now(), ultima_sincro_server=now()");
        // Table 0 holds one row per shop with dispo and stato_pdv, table 1 the IMEIs with
        // prenotabile; dates come back as dd/MM/yyyy text.
        DataSet ds = CompressData.CompressData.DecompressData(Db.Servizio().dammi_dispo_centri("TEL1", Db.Negozi(1, 2)));
        DataRow uno = ds.Tables[0].Select("nomecentro='Negozio Uno'")[0];
        Assert.Equal("2", uno["dispo"]);
        Assert.Equal("1", uno["stato_pdv"]);
        Assert.Equal(3, ds.Tables[1].Rows.Count);
        Assert.All(ds.Tables[1].Rows.Cast<DataRow>(), r => Assert.Equal("1", r["prenotabile"]));
        Assert.Equal("10/01/2026", ds.Tables[1].Select("imei='350000000000011'")[0]["data_acquisto"]);

        // An IMEI already reserved (stato -1) in a bookable shop can't be booked.
        Db.Valore("update test_neg1.imei_caricati set stato=-1 where imei='350000000000012'");
        // The IMEI's stato is put back before asserting, so later tests find it bookable again.
        ds = CompressData.CompressData.DecompressData(Db.Servizio().dammi_dispo_centri("TEL1", Db.Negozi(1)));
        Db.Valore("update test_neg1.imei_caricati set stato=1 where imei='350000000000012'");
        Assert.Equal("-2", ds.Tables[1].Select("imei='350000000000012'")[0]["prenotabile"]);

        // Open in the afternoon only, closed now, and synced since closing: bookable.
        Db.Valore("insert into tabella_orari_negozi values(2,dayofweek(now()),null,null,subtime(curtime(),'02:00:00'),subtime(curtime(),'01:00:00'))");
        Db.Valore("update daticentri set ultima_sincro=now() - interval 30 minute where numcodice=2");
        // The hours row inserted above gives shop 2 two null times and a slot ending an hour ago,
        // so it is closed now, and its last sync 30 minutes ago falls after closing.
        ds = CompressData.CompressData.DecompressData(Db.Servizio().dammi_dispo_centri("TEL1", Db.Negozi(2)));
        Db.Valore("delete from tabella_orari_negozi; update daticentri set ultima_sincro=now() where numcodice=2");
        Assert.Equal("1", ds.Tables[0].Rows[0]["stato_pdv"]);

        // An offline shop shows its stock but no IMEI.
        Db.Valore("update daticentri set online=0 where numcodice=2");
        // With shop 2 offline its stato_pdv is -3 and its IMEIs drop out, leaving two rows instead
        // of three.
        ds = CompressData.CompressData.DecompressData(Db.Servizio().dammi_dispo_centri("TEL1", Db.Negozi(1, 2)));
        Db.Valore("update daticentri set online=1 where numcodice=2");
        Assert.Equal("-3", ds.Tables[0].Select("nomecentro='Negozio Due'")[0]["stato_pdv"]);
        Assert.Equal(2, ds.Tables[1].Rows.Count);
    }

    [Fact]
    public void DispoCentriArticoliSoloDoveDisponibili()
    {
        // Only shops holding stock appear: two rows for TEL1 and GIFT50 across shops 1 and 2, with
        // dispo 2 then 1.
        DataTable dt = Db.Tabella(Db.Servizio().dammi_dispo_centri_articoli(new List<string> { "TEL1", "GIFT50" }, Db.Negozi(1, 2)));
        Assert.Equal(2, dt.Rows.Count);
        Assert.Equal("Telefono Uno", dt.Rows[0]["descrizione"]);
        Assert.Equal(new[] { "2", "1" }, dt.Rows.Cast<DataRow>().Select(r => r["dispo"] + "").ToArray());
    }

    [Fact]
    public void ContattiPerTelefonoTesseraECodiceFiscale()
    {
        // The first argument finds a contact by phone number or by a value starting with $TF$; the
        // second finds one by tax code.
        Assert.Equal("Mario", Db.Tabella(Db.Servizio().dammi_contatti("3331112222", "", 1)).Rows[0]["nome"]);
        Assert.Equal("Anna", Db.Tabella(Db.Servizio().dammi_contatti("$TF$TF200", "", 1)).Rows[0]["nome"]);
        Assert.Equal("Anna", Db.Tabella(Db.Servizio().dammi_contatti("", "BNCNNA85B41F205X", 1)).Rows[0]["nome"]);
        Assert.Equal("Rossi", Db.Tabella(Db.Servizio().dammi_contatto("1", "1")).Rows[0]["cognome"]);
        // A contact is keyed by id and shop, so id 1 at shop 2 is not found.
        Assert.Equal(0, Db.Tabella(Db.Servizio().dammi_contatto("1", "2")).Rows.Count);
    }

    [Fact]
    public void ImeiAggiuntiDelNegozio()
    {
        // The table comes back named IMEI, and data_vendita arrives as a DateTime, not as text.
        DataTable dt = Db.Servizio().dammi_imei_aggiunt("1");
        Assert.Equal("IMEI", dt.TableName);
        Assert.Equal(new DateTime(2026, 3, 1, 10, 0, 0), dt.Rows[0]["data_vendita"]);
    }

    [Fact]
    public void FatturaElettronicaEmessa()
    {
        Assert.True(Db.Servizio().fatturaelettronica_emessa("<password>", 10, 1));
        Assert.False(Db.Servizio().fatturaelettronica_emessa("<password>", 11, 1));
        Assert.True(Db.Servizio().fatturaelettronica_emessa("sbagliata", 11, 1));
    }

    [Fact]
    public void BloccaESbloccaImei()
    {
        // Blocking writes reservation 500 centrally and, in shop 1's imei_caricati, sets stato -1,
        // prenotato 1 and the reservation id.
        Assert.True(Db.Servizio().blocca_imei("1", "350000000000013", "TEL2", "5", "Luca", "500"));
        Assert.Equal(1L, Db.Valore("select count(*) from prenotazione_imei where id=500"));
        Assert.Equal("-1/1/500", Db.Valore("select concat(stato,'/',prenotato,'/',id_prenotazione) from test_neg1.imei_caricati where imei='350000000000013'"));

        // Unblocking records the releasing operator in shop 1's own prenotazione_imei and sets
        // stato, prenotato and id_prenotazione back to 0.
        Assert.True(Db.Servizio().sblocca_imei("1", "350000000000013", "TEL2", "6", "Sara", "500"));
        Assert.Equal("1/Sara", Db.Valore("select concat(prenotazione_sbloccata,'/',operatore_sblocca) from test_neg1.prenotazione_imei where id=500"));
        Assert.Equal("0/0/0", Db.Valore("select concat(stato,'/',prenotato,'/',id_prenotazione) from test_neg1.imei_caricati where imei='350000000000013'"));
    }
}

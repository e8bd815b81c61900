/*
 * Tests the booking of an IMEI from another shop and the move of a sale's lines between shops. The
 * checks read three schemas: the default one, test_neg1 and test_neg2. prenota_imei only goes
 * ahead when the target shop's daticentri row is online and both of its sync timestamps are
 * recent. Tests that change those columns set them back before they end.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

public class PrenotazioneTests
{
    [Fact]
    public void PrenotaImeiReplicaBloccaETrasferisce()
    {
        // No where clause, so every shop is marked online with fresh sync times. This way the
        // booking is not refused by the checks tested below.
        Db.Valore("update daticentri set online=1, ultima_sincro=now(), ultima_sincro_server=now()");
        int id = Db.Servizio().prenota_imei("1", "350000000000022", "TEL2", "5", "Luca", "2");
        Assert.True(id > 0);
        // Appending "" turns the returned object, or null, into a string for the comparisons.
        string id_tr = Db.Valore("select id_tr from prenotazione_imei where id=" + id) + "";
        Assert.Equal(id_tr, Db.Valore("select id_tr from test_neg1.prenotazione_imei where id=" + id) + "");
        Assert.Equal(id_tr, Db.Valore("select id_tr from test_neg2.prenotazione_imei where id=" + id) + "");
        // In shop 2's database the booked IMEI row is left with stato -1 and prenotato 1.
        Assert.Equal("-1/1", Db.Valore("select concat(stato,'/',prenotato) from test_neg2.imei_caricati where id_prenotazione=" + id));
        // The trailing space in the pattern stops an id such as 1 from also matching a statement
        // for id 12.
        Assert.Equal("server1", Db.Valore("select ip from sql_remoti where istruzione like '%id_prenotazione=" + id + " %'"));
        // The transfer row created in test_neg2 points back to centre 1 and to the booking.
        Assert.Equal("1/" + id, Db.Valore("select concat(idcentro_destinazione,'/',id_prenotazione) from test_neg2.trasferimenti where id=" + id_tr));

        DataTable imei = Db.Tabella(Db.Servizio().dammi_imei_trasferimento(id_tr, "2"));
        Assert.Equal("350000000000022", imei.Rows[0]["imei"]);
    }

    [Fact]
    public void PrenotaImeiRifiutaNegozioNonRaggiungibile()
    {
        Db.Valore("update daticentri set online=0 where numcodice=2");
        // Each refusal has its own code. Offline gives -2, a server sync six minutes old gives -3,
        // and a shop sync six minutes old gives -4.
        Assert.Equal(-2, Db.Servizio().prenota_imei("1", "350000000000022", "TEL2", "5", "Luca", "2"));
        Db.Valore("update daticentri set online=1, ultima_sincro=now(), ultima_sincro_server=now() - interval 6 minute where numcodice=2");
        Assert.Equal(-3, Db.Servizio().prenota_imei("1", "350000000000022", "TEL2", "5", "Luca", "2"));
        Db.Valore("update daticentri set ultima_sincro=now() - interval 6 minute, ultima_sincro_server=now() where numcodice=2");
        Assert.Equal(-4, Db.Servizio().prenota_imei("1", "350000000000022", "TEL2", "5", "Luca", "2"));
        // Puts the shop back into a reachable state.
        Db.Valore("update daticentri set ultima_sincro=now() where numcodice=2");
    }

    [Fact]
    public void TrasferimentoVenditaAltroPdvSpostaRigheEMagazzino()
    {
        // Moves only the ACC1 line of sale 9 from shop 1 to a new sale in shop 2 and returns the
        // new sale's id.
        int nuovo = Db.Servizio().trasferimento_vendita_altropdv("9", "1", new List<string> { "ACC1" }, "2", "7", "Gino", "22", "SC");
        Assert.True(nuovo > 0);
        Assert.Equal("ACC1/Gino/SC/2026-01-05", Db.Valore("select concat(codice,'/',operatore,'/',tipodoc,'/',date(data)) from test_neg2.vendite where id=" + nuovo));
        // TEL1 is the only line left in the source sale.
        Assert.Equal("TEL1", Db.Valore("select group_concat(codice) from test_neg1.vendite where id=9"));
        Assert.Equal(6, Db.Valore("select disponibilita from test_neg1.magazzino where codice='ACC1'"));
        Assert.Equal(3, Db.Valore("select disponibilita from test_neg2.magazzino where codice='ACC1'"));
        // A code list that matches no line of the sale gives 0.
        Assert.Equal(0, Db.Servizio().trasferimento_vendita_altropdv("9", "1", new List<string> { "NIENTE" }, "2", "7", "Gino", "22", "SC"));
    }
}

/*
 * Checks Service1's contact calls on the seeded data: updating a contact, its sales across shops,
 * its history, promotions and lists, new fidelity numbers and moving a WhatsApp id. With a wrong
 * password, the calls that take one return an empty table, a fixed string or false.
 */
using System.Data;
using System.Linq;
using Xunit;

public class ContattiTests
{
    [Fact]
    public void AggiornaContatto()
    {
        // Contact 2 of shop 2 gets its phone, email, SMS flag and privacy date written, while
        // data_ricontatto stays null.
        Assert.True(Db.Servizio().aggiorna_contatto("2", "2", "BNCNNA85B41F205X", "Anna", "Bianchi", "3339990000", "anna@esempio.it", 1, 0, "", "nota", 1, "2026-12-01"));
        Assert.Equal("3339990000/anna@esempio.it/1/2026-12-01", Db.Valore("select concat(cellulare,'/',email,'/',abilita_sms,'/',data_privacy) from contatti where id=2 and idcentro=2"));
        Assert.Equal(1L, Db.Valore("select count(*) from contatti where id=2 and data_ricontatto is null"));
        // A contact that does not exist gives false.
        Assert.False(Db.Servizio().aggiorna_contatto("99", "2", "", "X", "Y", "", "", 0, 0, "", "", 0, ""));
    }

    [Fact]
    public void VenditeContattoDaOgniNegozioPerContattoOTelefono()
    {
        // Sales are gathered from every shop's database: contact 1 has three lines across both
        // shops.
        DataTable dt = Db.Servizio().dammi_vendite_contatto("1", "1", "");
        Assert.Equal(3, dt.Rows.Count);
        Assert.Equal(new[] { "Negozio Due", "Negozio Uno" }, dt.Rows.Cast<DataRow>().Select(r => r["nomecentro"] + "").Distinct().OrderBy(x => x).ToArray());
        // The same three lines come back from the phone number alone.
        Assert.Equal(3, Db.Servizio().dammi_vendite_contatto("", "", "3331112222").Rows.Count);
        // Contact 2 of shop 2 has no sales.
        Assert.Equal(0, Db.Servizio().dammi_vendite_contatto("2", "2", "").Rows.Count);
    }

    [Fact]
    public void StoricoPromozioniEListe()
    {
        // History comes in the service's order, Visita before Chiamata; a wrong password gives an
        // empty table, not null.
        DataTable storico = Db.Servizio().dammi_storico_contatto("YOUR_SERVICE_PASSWORD", "1", "1");
        Assert.Equal(new[] { "Visita", "Chiamata" }, storico.Rows.Cast<DataRow>().Select(r => r["descrizione"] + "").ToArray());
        Assert.Equal(0, Db.Servizio().dammi_storico_contatto("x", "1", "1").Rows.Count);

        DataTable promo = Db.Servizio().dammi_promo_attivecontatto("1", "1");
        Assert.Equal("Promo attiva", promo.Rows.Cast<DataRow>().Single()["descrizione"]);

        Assert.Equal("Scaduti dicembre", Db.Servizio().dammi_liste_contatti("2", "2").Rows.Cast<DataRow>().Single()["descrizione"]);
        DataTable estratti = Db.Servizio().dammi_contatti_lista("<password>", "1");
        Assert.Equal(new[] { "Bianchi", "Rossi" }, estratti.Rows.Cast<DataRow>().Select(r => r["cognome"] + "").ToArray());
        Assert.Equal(0, Db.Servizio().dammi_contatti_lista("x", "1").Rows.Count);
    }

    [Fact]
    public void FidelityNuovaAOgniChiamata()
    {
        // Each call with the password returns a number one higher than the last; a wrong password
        // returns PWD.
        string prima = Db.Servizio().get_fidelity("YOUR_SERVICE_PASSWORD");
        Assert.Equal(int.Parse(prima) + 1, int.Parse(Db.Servizio().get_fidelity("YOUR_SERVICE_PASSWORD")));
        Assert.Equal("PWD", Db.Servizio().get_fidelity("x"));
    }

    [Fact]
    public void AggiornaWhatsappId()
    {
        // The password is checked first. The second call moves wa-old to wa-new. The third finds
        // no wa-old row, and zero rows changed gives false.
        Assert.False(Db.Servizio().aggiorna_whastasppid("x", "wa-old", "wa-new"));
        Assert.True(Db.Servizio().aggiorna_whastasppid("<password>", "wa-old", "wa-new"));
        Assert.Equal("wa-new", Db.Valore("select whatsapp_id from contatti where id=1 and idcentro=1"));
        Assert.False(Db.Servizio().aggiorna_whastasppid("<password>", "wa-old", "wa-new"));
    }
}

/*
 * Follows one gift card from creation to cancellation through Service1, then checks a few calls
 * with a wrong password. Each step relies on the ones before, because the card's state and
 * movements carry over within the test.
 */
using System.Data;
using Xunit;

public class GiftCardTests
{
    const string PWD = "<password>";

    [Fact]
    public void VitaDiUnaGiftCard()
    {
        // A new card for shop 1 and GIFT50 gets an id starting with 1, value 50.00 and attiva 0; a
        // second call gives a different id.
        string id = Db.Servizio().genera_giftcard(PWD, "1", "GIFT50", "5", "Luca");
        Assert.StartsWith("1", id);
        Assert.Equal("50.00/0", Db.Valore("select concat(valore,'/',attiva) from giftcard where id='" + id + "'"));
        Assert.NotEqual(id, Db.Servizio().genera_giftcard(PWD, "1", "GIFT50", "5", "Luca"));
        Assert.True(Db.Servizio().giftcard_vendibile(PWD, id));
        // Before activation, the balance reads -1, and both spending and updating a sale give -3.
        Assert.Equal(-1, Db.Servizio().dammi_saldo_giftcard(PWD, id));
        Assert.Equal(-3, Db.Servizio().spendi_giftcard(PWD, id, 10, 1));
        Assert.Equal(-3, Db.Servizio().aggiorna_vendita_giftcard(PWD, id, 1, 1));

        // Activation works only once; the active card is no longer sellable and shows its full 50.
        Assert.True(Db.Servizio().attiva_giftcard(PWD, id, 100, 1));
        Assert.False(Db.Servizio().attiva_giftcard(PWD, id, 100, 1));
        Assert.False(Db.Servizio().giftcard_vendibile(PWD, id));
        Assert.Equal(50, Db.Servizio().dammi_saldo_giftcard(PWD, id));

        // Spending 20 returns 1 and leaves 30; asking for 40 more returns 0 and the balance stays
        // 30.
        Assert.Equal(1, Db.Servizio().spendi_giftcard(PWD, id, 20, 1));
        Assert.Equal(0, Db.Servizio().spendi_giftcard(PWD, id, 40, 1));
        Assert.Equal(30, Db.Servizio().dammi_saldo_giftcard(PWD, id));
        DataTable movimenti = Db.Servizio().dammi_movimenti_giftcard(PWD, id);
        Assert.Equal(2, movimenti.Rows.Count);
        Assert.IsType<System.DateTime>(movimenti.Rows[0]["data"]);
        // The second movement's id is linked to sale 101; an unknown movement id returns 0.
        int idmovimento = (int)movimenti.Rows[1]["id"];
        Assert.Equal(1, Db.Servizio().aggiorna_vendita_giftcard(PWD, id, idmovimento, 101));
        Assert.Equal(0, Db.Servizio().aggiorna_vendita_giftcard(PWD, id, 99999, 101));

        // Restoring credit for sale 101 works once and brings the balance back to 50; spending
        // exactly 50 then returns -1 and leaves 0.
        Assert.True(Db.Servizio().ripristino_credito_giftcard(PWD, id, 101, 1));
        Assert.False(Db.Servizio().ripristino_credito_giftcard(PWD, id, 101, 1));
        Assert.Equal(50, Db.Servizio().dammi_saldo_giftcard(PWD, id));
        Assert.Equal(-1, Db.Servizio().spendi_giftcard(PWD, id, 50, 1));
        Assert.Equal(0, Db.Servizio().dammi_saldo_giftcard(PWD, id));

        // Cancelling the sale works once, makes the card sellable again and deletes all its
        // movements.
        Assert.True(Db.Servizio().annulla_vendita_giftcard(PWD, id, 6, "Sara"));
        Assert.False(Db.Servizio().annulla_vendita_giftcard(PWD, id, 6, "Sara"));
        Assert.True(Db.Servizio().giftcard_vendibile(PWD, id));
        Assert.Equal(0L, Db.Valore("select count(*) from giftcard_movimenti where idgiftcard='" + id + "'"));
    }

    [Fact]
    public void PasswordSbagliata()
    {
        // A wrong password gives -2, an empty id and null.
        Assert.Equal(-2, Db.Servizio().dammi_saldo_giftcard("x", "1000001"));
        Assert.Equal("", Db.Servizio().genera_giftcard("x", "1", "GIFT50", "5", "Luca"));
        Assert.Null(Db.Servizio().dammi_movimenti_giftcard("x", "1000001"));
    }
}

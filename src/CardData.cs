// Stands in for the battle simulation's card data: a card of the card table as a battle uses it.
namespace Model
{
    public class CardData
    {
        private readonly CardsConfig card;

        public CardData(CardsConfig card)
        {
            this.card = card;
        }

        /// <summary>The card as a role would get it new.</summary>
        public HeroSimpleConfig CardsToSimple()
        {
            return card.CardsToSimple();
        }
    }
}

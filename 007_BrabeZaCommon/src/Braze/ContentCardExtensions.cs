/*
 * Converts content cards from the Braze client into ContentCard messages. WithPriority gives a
 * card that lacks a priority extra the value int.MaxValue. ToContentCard copies the card's fields,
 * turns null strings into empty ones, and then takes Type and Priority from the extras when they
 * are present. ToContentCardList applies this conversion to each card and returns a materialized
 * list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrabeZa.Common.Shared;
using Norvalin.Braze.Objects;

namespace BrabeZa.Common.Braze
{
    /// <summary>
    /// Turns the Braze client's content cards into the ContentCard messages the App Service serves.
    /// </summary>
    public static class ContentCardExtensions
    {
        public const string PriorityKey = "priority";

        /// <summary>
        /// A card without a priority extra gets the lowest priority (int.MaxValue).
        /// </summary>
        public static ContentCardObject WithPriority(this ContentCardObject card)
        {
            // An existing priority extra is kept as it is, even one that will not parse.
            if (!card.Extras.ContainsKey(PriorityKey))
            {
                // The value is stored as invariant-culture text, "2147483647", so the parse in
                // ToContentCard turns it back into int.MaxValue.
                card.Extras[PriorityKey] = int.MaxValue.ToString(CultureInfo.InvariantCulture);
            }

            return card;
        }

        public static ContentCard ToContentCard(this ContentCardObject card)
        {
            var contentCard = new ContentCard
            {
                Id = card.Id ?? string.Empty,
                Title = card.Title ?? string.Empty,
                Description = card.Description ?? string.Empty,
                Url = card.Url ?? string.Empty,
                ImageUri = card.Image ?? string.Empty,
                Createdat = card.CreatedAt,
                Expiresat = card.ExpiresAt,
            };
            // Extras with a null value are left out of the copy, and the non-null ones are kept
            // under their own keys.
            contentCard.Extras.Add(card.Extras.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value));
            if (card.Extras.TryGetValue("type", out var type) && type != null)
            {
                contentCard.Type = type;
            }

            // An extra such as "12" sets Priority to 12; a value that does not parse, such as
            // "high", leaves Priority at the message's own default.
            if (card.Extras.TryGetValue(PriorityKey, out var priority)
                && int.TryParse(priority, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
            {
                contentCard.Priority = value;
            }

            return contentCard;
        }

        public static IEnumerable<ContentCard> ToContentCardList(this IList<ContentCardObject> cards)
        {
            return cards.Select(ToContentCard).ToList();
        }
    }
}

/*
 * Holds one Cumulus category read from JSON, with its child categories held as a tree of the same
 * type.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AdaptiveImages.Cumulus
{
    // Categories can be nested to any depth
    public class CumulusCategory
    {
        /// <summary>
        /// Starts with an empty list so code walking the tree can enumerate SubCategories without a
        /// null check.
        /// </summary>
        public CumulusCategory()
        {
            SubCategories = new List<CumulusCategory>();
        }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("CategoryName")]
        public string CategoryName { get; set; }

        /// <summary>
        /// Has no JSON name attribute, so any mapping uses the property name itself.
        /// </summary>
        public string CategoryPath { get; set; }

        [JsonPropertyName("hassubcategories")]
        public bool HasSubCategories { get; set; }

        [JsonPropertyName("subcategories")]
        public IList<CumulusCategory> SubCategories { get; set; }
    }
}

/*
 * Document inventory that caps how many undated documents it keeps and answers which documents are
 * due on the current game day. AddItem defers to the base inventory first and only then trims the
 * surplus. Documents with DueDate 0 count as non-priority; the due checks compare DueDate with
 * GameTimeService's current Day. CreateDocument builds an instance from the base inventory's
 * protected lists and dictionaries.
 */
using System.Collections.Generic;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    public class DocumentInventory : GameInventory
    {
        /// <summary>
        /// Most documents with DueDate 0 that may stay after an add.
        /// </summary>
        private int _maxNonImportant = 5;

        public override bool AddItem(string itemId, int quantity = 1, bool silentAdd = false)
        {
            if (!base.AddItem(itemId, quantity, silentAdd))
            {
                return false;
            }

            // Trimming only runs after the base add succeeded; a failed add returns false
            // untouched.
            if (NumNonPrioritaryDocuments() <= _maxNonImportant)
            {
                return true;
            }

            // Example: with 5 undated documents, adding a sixth gives 6 - 5 = 1 to remove.
            var toRemove = NumNonPrioritaryDocuments() - _maxNonImportant;

            // Walks Items in list order and removes undated DocumentItems until the surplus is
            // gone. Stepping i back revisits this index, so when a removal shrinks the list the
            // entry that follows is checked too.
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i] as DocumentItem;
                if (item != null && item.DueDate == 0)
                {
                    RemoveItem(item.Name, false, true);
                    toRemove--;
                    i--;
                }

                if (toRemove == 0)
                {
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the protected base fields directly through an object initializer.
        /// </summary>
        public static DocumentInventory CreateDocument(string name, List<string> requiredItems,
            Dictionary<ItemType, List<string>> onAcquiredMacro, Dictionary<string, int> itemCount)
        {
            return new DocumentInventory
            {
                Name = name,
                _onItemOfTypeAcquiredMacro = onAcquiredMacro,
                _requiredItems = requiredItems,
                _itemCount = itemCount
            };
        }

        /// <summary>
        /// True if any Document-type item falls due today; scans every item with no early exit.
        /// </summary>
        public bool HaveDueDateDocuments()
        {
            if (Items.Count == 0)
            {
                return false;
            }

            bool HaveDue = false;
            foreach (var item in ItemsByType(ItemType.Document))
            {
                if (!(item is DocumentItem document))
                {
                    continue;
                }

                if (document.DueDate == Singleton<GameTimeService>.Instance.Day)
                {
                    HaveDue = true;
                }
            }

            return HaveDue;
        }

        /// <summary>
        /// Returns the name of the first document due today in ItemsByType order, or an empty
        /// string if none is due.
        /// </summary>
        public string GetFirstDueDocumentName()
        {
            foreach (var item in ItemsByType(ItemType.Document))
            {
                if (!(item is DocumentItem document))
                {
                    continue;
                }

                if (document.DueDate == Singleton<GameTimeService>.Instance.Day)
                {
                    return document.Name;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Counts Document-type items whose DueDate is 0; AddItem calls it before and after working
        /// out the surplus.
        /// </summary>
        private int NumNonPrioritaryDocuments()
        {
            int documents = 0;

            if (Items.Count == 0)
            {
                return documents;
            }

            foreach (var item in ItemsByType(ItemType.Document))
            {
                if (!(item is DocumentItem document))
                {
                    continue;
                }

                if (document.DueDate == 0)
                {
                    documents++;
                }
            }

            return documents;
        }
    }
}

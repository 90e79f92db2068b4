// Stand-in for OneP InfinityScrollView (the plug-in is not available here): Setup makes one row per item from the row prefab and reloads each.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OneP.InfinityScrollView
{
    public class InfinityScrollView : MonoBehaviour
    {
        public ScrollRect scrollRect;
        public int totalNumberItem;

        // The row template (in the scene it carries the list's InfinityBaseItem script).
        public GameObject prefab;

        private readonly List<GameObject> rows = new List<GameObject>();

        public void Setup(int numberItem)
        {
            totalNumberItem = numberItem;
            foreach (GameObject row in rows)
            {
                if (row != null)
                {
                    Destroy(row);
                }
            }
            rows.Clear();
            if (prefab == null)
            {
                return;
            }
            for (int i = 0; i < numberItem; i++)
            {
                GameObject row = Instantiate(prefab);
                row.name = prefab.name + i;
                row.transform.SetParent(transform, false);
                row.SetActive(true);
                rows.Add(row);
                InfinityBaseItem item = row.GetComponent<InfinityBaseItem>();
                if (item != null)
                {
                    item.Reload(this, i);
                }
            }
        }
    }
}

/*
 * Extension methods that let UI code read and write RectTransform layout values, Image sprites,
 * parenting, sibling order and active state directly on a GameObject, Button, Image or Transform,
 * along with helpers that destroy, find or filter child objects. Every accessor looks up the
 * component with GetComponent on each call and caches nothing, so repeated use in a hot loop
 * repeats the lookup. Setters return void and do not chain, and each getter shares its setter's
 * name but takes no value argument.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace Com.Selreria.Game.Support
{
    public static class SelreriaChain
    {
        public static RectTransform rectTransform(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>();
        }

        public static RectTransform rectTransform(this Button obj)
        {
            return obj.GetComponent<RectTransform>();
        }

        public static void position(this GameObject obj, Vector3 v3)
        {
            // Sets the world-space position, whereas localPosition is relative to the parent and
            // anchoredPosition is relative to the anchors.
            obj.GetComponent<RectTransform>().position= v3;

        }

        public static void position(this GameObject obj, float x,float y,float z)
        {
            obj.GetComponent<RectTransform>().position =new Vector3(x,y,z);

        }

        public static Vector3 position(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().position;

        }

        public static void SetParent(this GameObject obj, Transform parent)
        {
            obj.GetComponent<RectTransform>().SetParent(parent);
        }

        public static void SetParent(this GameObject obj, GameObject parent)
        {
            obj.GetComponent<RectTransform>().SetParent(parent.transform);
        }

        public static void SetParent(this GameObject obj, GameObject parent, Boolean worldPositionStays)
        {
            obj.GetComponent<RectTransform>().SetParent(parent.transform, worldPositionStays);
        }

        public static void SetParent(this GameObject obj, Transform parent, Boolean worldPositionStays)
        {
            obj.GetComponent<RectTransform>().SetParent(parent, worldPositionStays);
        }

        public static void localScale(this GameObject obj,Vector3 v3)
        {
            obj.GetComponent<RectTransform>().localScale= v3;
        }

        public static Vector3 localScale(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().localScale;
        }

        public static Vector3 localPosition(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().localPosition;
        }

        public static void localPosition(this GameObject obj, Vector3 v3)
        {
            obj.GetComponent<RectTransform>().localPosition = v3;
        }

        public static void localPosition(this GameObject obj, float x, float y, float z)
        {
            obj.GetComponent<RectTransform>().localPosition = new Vector3(x, y, z);
        }

        public static Vector2 anchoredPosition(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().anchoredPosition;
        }

        public static void anchoredPosition(this GameObject obj, float x, float y)
        {
            // Writes anchoredPosition3D with z forced to 0, so any existing z offset is reset; the
            // Button overload further down writes the 2D anchoredPosition instead and leaves z as
            // it was.
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(x, y, 0);
        }

        public static void anchoredPosition(this GameObject obj, Vector2 v2)
        {
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(v2.x, v2.y,0);
        }

        public static void anchoredPosition(this GameObject obj, float x, float y,float z)
        {
            // Takes z explicitly; for example (10, 20, -5) moves the element 10 right and 20 up
            // from its anchor point and 5 toward the camera.
            obj.GetComponent<RectTransform>().anchoredPosition3D =new Vector3(x, y,z);
        }

        public static void anchoredPosition(this GameObject obj, Vector3 v3)
        {
            obj.GetComponent<RectTransform>().anchoredPosition3D = v3;
        }

        public static Vector2 anchoredPosition(this Button obj)
        {
            return obj.GetComponent<RectTransform>().anchoredPosition;
        }

        public static void anchoredPosition(this Button obj, Vector2 v2)
        {
            obj.GetComponent<RectTransform>().anchoredPosition = v2;
        }

        public static Vector2 sizeDelta(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().sizeDelta;
        }

        public static Vector2 sizeDelta(this Button obj)
        {
            return obj.gameObject.GetComponent<RectTransform>().sizeDelta;
        }

        public static void sizeDelta(this GameObject obj,Vector2 v2)
        {
            // sizeDelta equals the rect's size only when anchorMin equals anchorMax; with
            // stretched anchors it is the amount added to the span between the anchors.
            obj.GetComponent<RectTransform>().sizeDelta = v2;
        }

        public static void sizeDelta(this GameObject obj, float x ,float y)
        {
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x,y);
        }

        public static void anchorMax(this GameObject obj, Vector2 v2)
        {
            // Anchors are fractions of the parent rect from 0 to 1, so (1, 1) pins the corner to
            // the parent's top right.
            obj.GetComponent<RectTransform>().anchorMax = v2;
        }

        public static Vector2 anchorMax(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().anchorMax;
        }

        public static void anchorMin(this GameObject obj, Vector2 v2)
        {
            obj.GetComponent<RectTransform>().anchorMin= v2;
        }

        public static Vector2 anchorMin(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().anchorMin;
        }

        public static void pivot(this GameObject obj, Vector2 v2)
        {
            // Pivot is normalized within the element's own rect, e.g. (0.5, 0.5) is its centre,
            // and it is the point that position and rotation refer to.
            obj.GetComponent<RectTransform>().pivot = v2;
        }

        public static Vector2 pivot(this GameObject obj)
        {
            return obj.GetComponent<RectTransform>().pivot;
        }

        public static RectTransform rectTransform(this Image obj)
        {
            return obj.gameObject.GetComponent<RectTransform>();
        }

        public static Image GetImage(this GameObject obj)
        {
            return obj.GetComponent<Image>();
        }

        public static void SetSiblingIndex(this GameObject obj, int idx)
        {
            obj.gameObject.GetComponent<RectTransform>().SetSiblingIndex(idx);
        }

        public static void SetSiblingIndex(this Button obj, int idx)
        {
            obj.gameObject.GetComponent<RectTransform>().SetSiblingIndex(idx);
        }

        public static Sprite sprite(this GameObject obj)
        {
            return obj.GetComponent<Image>().sprite;
        }

        public static Sprite sprite(this Button obj)
        {
            return obj.GetComponent<Image>().sprite;
        }

        public static void sprite(this GameObject obj,Sprite sprite)
        {
            obj.GetComponent<Image>().sprite= sprite;
        }


        public static void sprite(this Button obj, Sprite sprite)
        {
            obj.GetComponent<Image>().sprite = sprite;
        }

        public static void Clear(this GameObject obj)
        {
            // GetComponentsInChildren includes obj's own transform and, by default, returns only
            // active objects, so the name check below skips the root; any descendant that shares
            // the root's name is skipped too.
            Transform[] ts = obj.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                if (t.gameObject.name == obj.name)
                {
                    continue;
                }
                UnityEngine.Object.Destroy(t.gameObject);
            }
            // Destroy is deferred to the end of the frame, so the children are still attached
            // here. This backward pass queues every direct child, inactive ones included, and
            // DetachChildren then unparents them so that childCount reads 0 straight away.
            for (int i = obj.transform.childCount - 1; i > -1; i--)
            {
                GameObject.Destroy(obj.transform.GetChild(i).gameObject);
            }
            obj.transform.DetachChildren();
        }

        public static void Clear(this Transform obj)
        {
            Transform[] ts = obj.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                // The array is depth-first, so DestroyImmediate on a parent also destroys the
                // children listed after it; those entries then compare equal to null under Unity's
                // overloaded == and are skipped.
                if (t == null || t.gameObject.name == obj.name)
                {
                    continue;
                }
                UnityEngine.Object.DestroyImmediate(t.gameObject);
            }
            // Direct children that GetComponentsInChildren did not return, such as inactive ones,
            // are still attached here and get a deferred Destroy.
            for (int i = obj.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(obj.transform.GetChild(i).gameObject);
            }

            obj.DetachChildren();
        }

        /// <summary>
        /// GameObjectの一覧クラスを減らす
        /// </summary>
        /// <param name="list"></param>
        public static void Destory(this GameObject[] list)
        {
            // Each object is destroyed immediately, and the array still holds references that
            // afterwards compare equal to null.
            foreach (GameObject obj in list)
            {
                UnityEngine.Object.DestroyImmediate(obj);
            }
        }

        /// <summary>
        /// Buttonの一覧クラスを減らす
        /// </summary>
        /// <param name="list"></param>
        public static void Destory(this Button[] list)
        {
            foreach (Button obj in list)
            {
                // Destroys the button's whole GameObject, not just the Button component.
                UnityEngine.Object.DestroyImmediate(obj.gameObject);
            }
        }

        public static void Clear(this GameObject obj, String name)
        {
            // Relies on FindChild returning a child; if nothing has that name, the .gameObject
            // access throws.
            UnityEngine.Object.DestroyImmediate(obj.FindChild(name).gameObject);
        }

        public static void Clear(this Transform obj, String name)
        {
            // On a Transform, this resolves to Unity's own FindChild instance method, not to the
            // GameObject extension below.
            UnityEngine.Object.DestroyImmediate(obj.FindChild(name).gameObject);
        }

        /// <summary>
        /// 子供のGameObjectを取得します。アクセスが多い場合、キャッシュしておくとスピードが上がります。
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Transform FindChild(this GameObject obj, String name)
        {
            // A null obj gives null instead of an exception, so callers that check the result can
            // treat a missing parent like a missing child.
            if (obj == null)
            {
                return null;
            }
            return obj.transform.FindChild(name);
        }

        /// <summary>
        /// SetActiveの省略系
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isEnabled"></param>
        public static void SetActive(this Transform obj, Boolean isEnabled)
        {
            // Deactivating the GameObject also makes all of its children inactive in the
            // hierarchy.
            obj.gameObject.SetActive(isEnabled);
        }

        /// <summary>
        /// SetActiveの省略系
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isEnabled"></param>
        public static void SetActive(this Button obj, Boolean isEnabled)
        {
            obj.gameObject.SetActive(isEnabled);
        }

        /// <summary>
        /// Searches obj itself and its active descendants in depth-first order, comparing tag
        /// strings with ==, so a tag that matches nothing gives an empty array.
        /// </summary>
        public static GameObject[] findGameObjectsWithTag(this GameObject obj,String tag)
        {
            List<GameObject> list = new List<GameObject>();
            Transform[] ts = obj.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                if (t.gameObject.tag== tag)
                {
                    list.Add(t.gameObject);
                }

            }

            // Returns a new array on each call, so callers may keep or modify it without affecting
            // later results.
            return list.ToArray();
        }


    }
}

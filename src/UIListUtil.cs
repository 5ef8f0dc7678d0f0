/*
 * Maps each active child Text to its GameObject name on Awake; when names repeat, the first one
 * found is kept. GetObjWithString returns the mapped Text, or logs the key and returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIListUtil : MonoBehaviour {
	public UIListType[] cacheNames;

    private Dictionary<string, object> _dict = new Dictionary<string, object>();

	void Awake() {
        Text[] texts = this.gameObject.GetComponentsInChildren<Text>();

        for (int i = 0; i < texts.Length; ++i) {
            if(!this._dict.ContainsKey(texts[i].gameObject.name))
                this._dict.Add(texts[i].gameObject.name, texts[i]);
        }
	}

    void OnDestroy()
    {
        this._dict.Clear();
        // The dictionary is null after destroy, so lookups must not run after OnDestroy.
        this._dict = null;
    }

    /// <summary>
    /// 返回key对应的value
    /// </summary>
    public object GetObjWithString(string key) {
        if (this._dict.ContainsKey(key))
            return this._dict[key];

        Debug.Log(string.Format("UIListUtil GetObj error key={0}", key));
        return null;
    }
}

/*
 * Shows a spell's name, description and portrait for spellId. Reload reads the spell from
 * SpellTable, and LoadPortrait fetches the portrait prefab asynchronously from the "spell" asset
 * bundle.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class SpellBhv : MonoBehaviour
{
    public GameObject objSprDock;
    public int spellId = 101;
    public UILabel nameLabel;
    public UILabel descLabel;

    GameObject mSpellObj;

    public void Reload()
    {
        Spell spell = SpellTable.Get(spellId);
        if (spell != null)
        {
            nameLabel.text = spell.mSpellName;
            descLabel.text = spell.mDesc;
            StartCoroutine(LoadPortrait());
        }
        else
        {
            // An unknown id clears both labels and keeps any existing portrait.
            nameLabel.text = string.Empty;
            descLabel.text = string.Empty;
        }
    }

    IEnumerator LoadPortrait()
    {
        // Destroys the previous portrait so repeated reloads don't stack portraits under the dock.
        if (mSpellObj != null)
            Destroy(mSpellObj);

        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("spell", string.Format("spell_{0}", spellId), typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        mSpellObj = Util.AddChildLocal(objSprDock, request.GetAsset<GameObject>());
    }
}

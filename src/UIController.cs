/*
 * A scene-wide singleton that hands out pooled card objects, removes the first-turn UI and
 * forwards share messages. Init fills the pool with 20 cards. AddCard takes one from the pool and
 * places it at the origin of the given parent, and ReleaseCard returns it to the pool.
 */
using UnityEngine;
using UnityPooler;

public class UIController : SceneSingleton<UIController> {

	[Header("Create CardDeck")]
	public GameObject createCardDeckObj;

	[Header("First Turn")]
	public GameObject [] firstTurnObjs;

	[Header("Card Pools")]
	public GameObject cardPoolablePrefab;

	[Header("Sharing")]
	public GeneralSharing shareGame;

	public static Transform Current
	{
		get { return (_instance) ? _instance.transform : null; }
	}

	public static void RemoveFirstTurnUI() {
		foreach (GameObject tmp in _instance.firstTurnObjs) {
			Destroy (tmp);
		}
	}

	protected override void Init ()
	{
		base.Init ();
		GameObjectPool.PopulatePool (cardPoolablePrefab, 20);
	}

	public CardBehaviour AddCard(GameObject parent) {
		GameObject card = GameObjectPool.Get (cardPoolablePrefab);
		card.transform.SetParent (parent.transform, false);
		card.transform.localPosition = Vector3.zero;
        
        var component = card.GetComponent<CardBehaviour>();
        // Pooled cards are reused, so the attack and defence label colors are reset on every
        // reuse.
        component.lbAtt.color = Color.white;
        component.lbDef.color = Color.white;

        return card.GetComponent<CardBehaviour> ();
	}

	public void ReleaseCard(CardBehaviour card) {
		if(card != null)
            GameObjectPool.Release (card.gameObject);
		card = null;
	}

	public void Share( string msg ) {
		if (shareGame != null) {
			shareGame.OnShareTextWithImage( msg );
		}
	}

}

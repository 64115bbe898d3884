/*
 * Holds the label used to show a training description.
 */
using UnityEngine;

public class TrainingStatus : MonoBehaviour {

	public UILabel lbDesc;
}

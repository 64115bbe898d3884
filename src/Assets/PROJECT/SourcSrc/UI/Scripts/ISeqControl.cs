/// <summary>
/// Pair of calls for an object becoming active or inactive in a sequence.
/// </summary>
public interface ISeqControl
{
	void OnActivation();
	void OnDeActivation();
}

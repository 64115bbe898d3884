// A game UI part shown and hidden in turn by GameUIContext's UI sequence.
public interface ISeqControl
{
	void OnActivation();
	void OnDeActivation();
}

using System;

// A card in training as the server reports it: which card, its training slot, when it ends, and the training type.
public class TrainingInfo
{
    public long nUid;
    public ushort nSlot;
    public DateTime endDate;
    public ushort type;
}

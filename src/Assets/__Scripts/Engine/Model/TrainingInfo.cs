/*
 * Plain record of a long id, a ushort slot, an end DateTime and a ushort type, with no behavior.
 */
using System;

public class TrainingInfo
{
    public long nUid;
    public ushort nSlot;
    public DateTime endDate;
    public ushort type;
}

/*
 * Navigator over component records: get or set the current record, read the first, last or all
 * records, and move to the first, the last, a position or by a count.
 */
using System.Collections.Generic;

internal interface IRecordNavigator
{
    IGraphEventHandler GetCurrentRecord();
    void SetCurrentRecord(IGraphEventHandler record);
    ComponentVersion GetFirstRecord();
    ComponentVersion GetLastRecord();
    IReadOnlyList<ComponentVersion> GetAllRecords();
    void MoveFirst();
    void MoveLast();
    void SeekTo(long position);
    void Skip(long count);
}

/*
 * Where a document is inserted: at a given position, at the start, or at the end.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum DocInsertnDirection
    {
        InsertAtPosition = 0,
        AddAtBeginning = 1,
        AddAtEnd = 2
    }
}

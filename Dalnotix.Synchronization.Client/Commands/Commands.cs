/*
 * Declares callback delegate types: a processed conflict or failure reported by integer id, and a
 * parameterless selection-change signal.
 */
using System.Windows;
using Dalnotix.Synchronization.Commands;

namespace Dalnotix.Synchronization.Commands
{

    public delegate void ConflictProcessed(int conflictid);
    public delegate void FailureProcessed(int failureid);

    public delegate void SelectionChanged();


}

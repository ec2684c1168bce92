/*
 * Adds the server's icon overlay result to a question, so an answer travels as one line: result
 * number, separator, then the question's own line.
 */
using System;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
  /// <summary>
  /// The answer of the server to an <see cref="IOvlQuestion"/>. Serialized as "Result|" followed by the question.
  /// </summary>
  internal sealed class IOvlAnswer : IOvlQuestion
  {
    public IOvlAnswer()
    {
    }

    public IOvlAnswer(IOvlQuestion question, IconOvlStatus result)
      : base(question.ProcessId, question.ThreadId, question.FileAbsolutePath, question.IsDirectory, question.TimeStamp)
    {
      Result = result;
    }

    public IconOvlStatus Result { get; private set; }

    public override string Serialize()
    {
      return ((int)Result).ToString() + Separator + base.Serialize();
    }

    public override bool Deserialize(string text)
    {
      if (string.IsNullOrEmpty(text))
        return false;

      // An index of 0 means an empty result field and -1 means no separator; these, a non-number,
      // or a value not defined in IconOvlStatus reject the text. Result is set before the question
      // part is parsed, so it changes even when that part then fails.
      int index = text.IndexOf(Separator);
      int result;
      if (index <= 0 || !int.TryParse(text.Substring(0, index), out result) || !Enum.IsDefined(typeof(IconOvlStatus), result))
        return false;

      Result = (IconOvlStatus)result;
      return base.Deserialize(text.Substring(index + 1));
    }
  }
}

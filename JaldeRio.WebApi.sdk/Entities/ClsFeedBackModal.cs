/*
 * Serializable pair of string flags for showing the feedback modal.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
  [Serializable]
  public class FeedBackModal
  {
    public string IsLoggedIn { get; set; }

    public string ShowFeedBackModal { get; set; }
  }
}

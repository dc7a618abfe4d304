/*
 * Forwards errors, fatal errors, warnings and information from the native engine into the
 * framework's event system. Errors become exception events, and warnings and information become
 * message events tagged "SceneGraphChart". Where they are published depends on whether a GUI is
 * present.
 */
using System;
using Melviren.SceneGraphChart.Components;
using Melmedex.Core.Events;
using Melmedex.Core.Messaging;
using Melmedex.UI;



namespace Melviren.SceneGraphChart
{
  internal class ErrorHandler : IErrorHandler
  {
    internal bool HasGui { get; set; }

    /// <summary>
    /// With a GUI the event goes through the UI manager's event manager; without one it goes
    /// through the framework-wide instance using PublishAndWait.
    /// </summary>
    void Publish(IEvent ev)
    {
      if(HasGui)
        Melmedex.UI.UIManager.Instance.EventManager.Publish(ev);
      else
        EventManager.FrameworkInstance.PublishAndWait(ev);
    }

    public void Error(string p_message, string p_details)
    {
      // The details text is wrapped in a new Exception as its message, and p_message becomes the
      // event's text.
      Publish(new StandardExceptionEvent(MessageType.Error, new Exception(p_details), p_message));
    }

    public void FatalError(string p_message, string p_details)
    {
      Publish(new StandardExceptionEvent(MessageType.FatalError, new Exception(p_details), p_message));
    }

    public void Warning(string p_message, string p_details)
    {
      Publish(new StandardMessageEvent(MessageType.Warning, "Warning", "SceneGraphChart", p_message, null, p_details, null, MessageType.Warning));
    }

    public void Information(string p_message, string p_details)
    {
      Publish(new StandardMessageEvent(MessageType.Information, "Information", "SceneGraphChart", p_message, null, p_details, null, MessageType.Information));
    }
  }
}

/*
 * Routes each key of a message to the element dispatcher registered under that id and calls the
 * method matching the command. Elements are registered with Add and dropped all at once by
 * ClearAll. The dictionary is the only state, so elements must be added before Process can reach
 * them. Keys with no registered element are skipped but still count as processed.
 */
namespace BrimstoneCore.Handlers
{
   using System;
   using System.Collections.Generic;

   using BrimstoneCore.Messaging;

   public class MessageDispatcher
   {
      #region Fields

      private Dictionary<Int32, IElementDispatcher> m_Elements = new Dictionary<Int32, IElementDispatcher>();

      #endregion

      #region Public Methods

      public void Add(IElementDispatcher element)
      {
      // A second element whose Attribute is already present is ignored, and the first one
      // registered stays in place.
      if (!m_Elements.ContainsKey(element.Attribute)) {
            m_Elements.Add(element.Attribute, element);
      }
      }

      public IElementDispatcher FindElement(Int32 key)
      {
      IElementDispatcher ret = null;
      if (m_Elements.ContainsKey(key)) {
         ret = m_Elements[key];
      }
      return ret;
      }

   public bool Validate()
   {
      // Returns true when at least one element validates, and false when none do or none are
      // registered.
      bool isValid = false;
      foreach (IElementDispatcher element in m_Elements.Values) {
         if (element.Validate()) {
         isValid = true;
         }
      }

         return isValid;
      }

      public Boolean Process(KlvMessage message, BrimstoneCore.Messaging.KlvMessageCommandId command)
      {
         bool isProcessed = false;

         Int32[] keys = message.GetMessageKeys();
         for (int x = 0; x < keys.Length; x++) {
            // For Set, the error state is checked before each key. An error raised by one
            // element's Set therefore stops the loop at the next key, and the whole call returns
            // false even if earlier keys succeeded.
            if (command == KlvMessageCommandId.Set && message.ErrorState != ErrorCodes.MessageTable.ErrorCode.Ok) {
               isProcessed = false;
               break;
            }
            IElementDispatcher element = FindElement(keys[x]);
            if (element == null) {
               // ignore unregistered elements
               isProcessed = true;
               continue;
            }

            switch (command) {
            case KlvMessageCommandId.Update:
               // The element call comes first in each condition so that it always runs. Once any
               // key is processed, a later false result does not clear the flag.
               if (element.Update(message) || isProcessed) {
               isProcessed = true;
               }
               break;
            case KlvMessageCommandId.Set:
               if (element.Set(message) || isProcessed) {
              isProcessed = true;
               }
               break;
            case KlvMessageCommandId.Get:
               if (element.Get(message) || isProcessed) {
               isProcessed = true;
               }
               break;
            case KlvMessageCommandId.Add:
               if (element.Add(message) || isProcessed) {
               isProcessed = true;
               }
               break;
            case KlvMessageCommandId.List:
               if (element.List(message) || isProcessed) {
               isProcessed = true;
               }
               break;
            }
         }

      // A message with no keys returns false.
      return isProcessed;
      }

      public void ClearAll()
      {
      m_Elements.Clear();
      }

      #endregion
   }
}

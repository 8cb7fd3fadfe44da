/*
 * Supplies a base for element dispatchers that a message dispatcher looks up by their Attribute id
 * and calls with each incoming message. Every operation here, and Validate, returns true unless a
 * subclass overrides it, so an element that implements only some commands still reports the others
 * as handled.
 */
namespace BrimstoneCore.Handlers
{
   using System;

   using BrimstoneCore.Messaging;


   public class BaseElementDispatcher : IElementDispatcher
   {
      #region Fields

      /// <summary>
      /// Handler given at construction and kept for subclasses; nothing in this class calls it.
      /// </summary>
      protected BaseHandler m_Handler;

      #endregion

      #region Constructors

      protected BaseElementDispatcher(Int32 elementId, BaseHandler handler)
      {
      Attribute = elementId;
      m_Handler = handler;
      }

      #endregion

      #region Properties

      public Int32 Attribute
      {
         get;
      set;
      }

      #endregion

      #region Public Methods

      public virtual bool Get(KlvMessage message)
      {
         return true;
      }

      public virtual bool Set(KlvMessage message)
      {
         return true;
      }

      public virtual bool Update(KlvMessage message)
      {
         return true;
      }

      public virtual bool Add(KlvMessage message)
      {
         return true;
      }

      public virtual bool List(KlvMessage message)
      {
         return true;
      }

      public virtual bool Validate()
      {
         return true;
      }


      #endregion
   }
}

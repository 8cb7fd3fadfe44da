/*
 * Contract for a handler that takes a KLV message for each of Get, Set, Update, Add and List and
 * reports a bool.
 */
using System;
using System.Collections.Generic;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Handlers
{
    public interface IElementDispatcher
    {
        int Attribute { get; set; }
        bool Get(KlvMessage message);
        bool Set(KlvMessage message);
        bool Update(KlvMessage message);
        bool Add(KlvMessage message);
        bool List(KlvMessage message);
        bool Validate(); 
    }
}

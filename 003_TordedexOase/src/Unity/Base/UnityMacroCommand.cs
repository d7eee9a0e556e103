/*
 * Gives MacroCommand a Unity-layer base. Its four constructors pass the context, an optional name
 * and an optional array of sub-commands unchanged to MacroCommand, and Synchronize lets subclasses
 * hand an action to the context.
 */
using System;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;

namespace Tordedex.Oase.Unity.Base
{
    public abstract class UnityMacroCommand<TContext, TIdentifier, TComponent> : MacroCommand<TContext, TIdentifier, TComponent>
        where TContext : AbstractContext<TContext, TIdentifier, TComponent>
    {
        protected UnityMacroCommand( TContext context )
            : base( context )
        { }

        protected UnityMacroCommand( TContext context, string name )
            : base( context, name )
        { }

        protected UnityMacroCommand( TContext context, ICommand<TContext, TIdentifier, TComponent>[] commands )
            : base( context, commands )
        { }

        protected UnityMacroCommand( TContext context, string name, ICommand<TContext, TIdentifier, TComponent>[] commands )
            : base( context, name, commands )
        { }

        /// <summary>
        /// Passes the action on unchanged; when and where it runs is decided by
        /// Context.Synchronize.
        /// </summary>
        protected void Synchronize( Action action )
        {
            Context.Synchronize( action );
        }
    }
}

/*
 * Logic block mediator whose subclasses supply the proxies and the map from names to command types
 * that the block brings with it.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Hotfix
{
    public abstract class BlockMediator : BaseMediator
    {
        public abstract List<IProxy> RegisterProxies();
        public abstract Dictionary<string, Type> RegisterCommandTypes();
        protected BlockMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }
    }
}

/*
 * Wraps an object of interface type TObject in a remoting transparent proxy that routes every
 * method call through Invoke. GetProxy must run first, because it stores the surround delegate
 * that Invoke calls. Invoke passes each call to that delegate as a function that invokes the
 * method on RealObject by reflection.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace MainLibrary
{
    internal class ProxyFactory<TObject> : RealProxy
    {
        #region Private fields

        private Func<Func<object>, object> _surroundDelegate;

        #endregion

        #region Public properties

        #region RealObject

        /// <summary>
        /// Gets and sets the 'RealObject' value.
        /// </summary>
        public TObject RealObject { get; private set; }

        #endregion

        #endregion

        #region Constructors

        public ProxyFactory(TObject realObject)
            :base(typeof(TObject))
        {
            RealObject = realObject;
        }

        #endregion

        #region Public methods

        public TObject GetProxy(Func<Func<object>, object> surroundDelegate)
        {
            _surroundDelegate = surroundDelegate;

            return (TObject)GetTransparentProxy();
        }

        #endregion

        #region Overrided methods

        public override IMessage Invoke( IMessage msg )
        {
            var message = msg as IMethodCallMessage;

            if(message != null)
            {
                // The delegate decides what wraps the reflective call, and it must return that
                // call's result, which becomes the proxy call's return value.
                var result = _surroundDelegate(() => { return message.MethodBase.Invoke(RealObject, message.InArgs); }

                                              );

                return new ReturnMessage( result, null, 0, message.LogicalCallContext, message );
            }

            return null;
        }

        #endregion
    }
}

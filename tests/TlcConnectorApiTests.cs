/*
 * Checks, from a caller's side, that connector exceptions are caught through their base classes
 * and keep what they carry. One test asserts an inheritance chain, routes throws through a
 * caller-style handler to see which clause wins, and checks that the no-virtual-COM exception
 * returns the instrument it was built with.
 */
using System;
using System.Reflection;
using TlcConnectorApi;
using Xunit;

namespace Tests
{
    public class TlcConnectorApiTests
    {
        [Fact]
        public void CallerCatchesFailuresByTheirBaseClassesAndReadsWhatTheyCarry()
        {
            Action unreachable = () => throw new DeviceCommunicationBleUnreachableException();
            // ThrowsAny accepts the given type or any subclass of it, so these four lines pin the
            // whole base chain of the unreachable exception.
            Assert.ThrowsAny<DeviceCommunicationBleConnectionException>(unreachable);
            Assert.ThrowsAny<DeviceCommunicationBleException>(unreachable);
            Assert.ThrowsAny<DeviceCommunicationException>(unreachable);
            Assert.ThrowsAny<DallavelException>(unreachable);

            Assert.Equal("instrument", Handle(() => throw new InstrumentCommunicationTimeoutException()));
            Assert.Equal("instrument", Handle(() => throw new CommandNotFoundException()));
            Assert.Equal("device", Handle(() => throw new DeviceCommunicationTimeoutException()));
            // Passes only if Error returns the text handed to the constructor.
            Assert.Equal("protocol: bad checksum", Handle(() => throw new InstrumentCommunicationProtocolException("bad checksum")));

            IInstrumentTlc instrument = DispatchProxy.Create<IInstrumentTlc, UnusedInstrument>();
            Action noVirtualCom = () => throw new NoVirtualComDefinedException(instrument);
            Assert.Same(instrument, ((NoVirtualComDefinedException)Assert.ThrowsAny<DallavelException>(noVirtualCom)).Instrument);
        }

        // Handlers as a caller of the API writes them.
        private static string Handle(Action call)
        {
            // The first catch clause whose type matches decides the label, and a call that does
            // not throw gives none.
            try
            {
                call();
                return "none";
            }
            catch (DeviceCommunicationException)
            {
                return "device";
            }
            catch (InstrumentCommunicationProtocolException e)
            {
                return "protocol: " + e.Error;
            }
            catch (InstrumentException)
            {
                return "instrument";
            }
        }

        // The instrument that the implementing program would hand in; the exception only carries it.
        public class UnusedInstrument : DispatchProxy
        {
            /// <summary>
            /// Every call on the proxy throws NotSupportedException, and the instance only has to
            /// exist.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args) => throw new NotSupportedException();
        }
    }
}

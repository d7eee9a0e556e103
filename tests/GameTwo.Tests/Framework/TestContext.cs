using Tordedex.Oase.Core;

namespace GameTwo.Tests.Framework
{
    public enum TestContextIdentifier { Test }

    public enum TestNote { Ping, Macro }

    /// <summary>A context of the test assembly, so that AttributeParser scans the test types.</summary>
    public class TestContext : AbstractContext<TestContext, TestContextIdentifier, object>
    {
        public TestContext() : base(TestContextIdentifier.Test, null, OaseEnvironment.Testing)
        {
        }
    }
}

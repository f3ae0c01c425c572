/*
 * Checks that events the fixture's server pushes to a logged-in chemist reach the hub's socket
 * handlers. Connected logs a new pharmacy in and restarts the listener so it connects with that
 * account's token. Each test then triggers a push, either directly or by saving the profile, and
 * waits for the handler to complete a TaskCompletionSource. Every wait is limited to 20 seconds.
 */
using System;
using System.Threading.Tasks;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.Services;
using Xunit;
using Calls = MELSAVEL.Common.APICalls;

namespace MELSAVEL.Tests.Backend
{
    /// <summary>The hub's socket listener against the stand-in: events pushed to the signed-in chemist reach the hub's handlers.</summary>
    [Collection("Backend")]
    public class WebsocketTests
    {
        private readonly BackendFixture backend;
        public WebsocketTests(BackendFixture backend) { this.backend = backend; }

        private static async Task<T> Within20s<T>(TaskCompletionSource<T> done)
        {
            // WhenAny returns whichever task ends first; if the delay wins, the assertion fails
            // instead of the test hanging.
            Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(20000)));
            return await done.Task;
        }

        /// <summary>Logs a new pharmacy in and (re)starts the listener with its token, as login does; waits until it is connected.</summary>
        private async Task<string> Connected()
        {
            var user = backend.LoggedIn();
            var connected = new TaskCompletionSource<bool>();
            // Only a true status completes the wait; TrySetResult lets repeated events pass
            // without throwing.
            EventHandler<bool> changed = (s, up) => { if (up) connected.TrySetResult(true); };
            WebsocketService.ConnectionStatusChanged += changed;
            await WebsocketService.RestartSocketIOListenerAsync();
            await Within20s(connected);
            // The event is static, so the handler is removed before later tests connect again.
            WebsocketService.ConnectionStatusChanged -= changed;
            return user;
        }

        [Fact]
        public async Task PushedWarningCount_ReachesTheModulesSetter()
        {
            var user = await Connected();
            var count = new TaskCompletionSource<int>();
            ModuleEvents.RelayCount("Test.Warning", n => count.TrySetResult(n));
            // The count 3 in the payload must arrive at the setter registered just above.
            backend.Server.Push(user, "Test.Warning", "{\"count\":3}");
            Assert.Equal(3, await Within20s(count));
        }

        [Fact]
        public async Task ProfileSave_PushesChemistSettingsUpdate()
        {
            await Connected();
            var update = new TaskCompletionSource<bool>();
            EventHandler<bool> updated = (s, e) => update.TrySetResult(e);
            WebsocketService.EventReceived_ChemistSettingsUpdate += updated;
            // Saving the profile makes the server push the settings-update event to this chemist's
            // connection.
            Assert.True(ApiService.Update(Calls.Chemist.ProfileSettings, new ChemistProfileDetails_Update { phone = "0400000009" }).result);
            Assert.True(await Within20s(update));
            WebsocketService.EventReceived_ChemistSettingsUpdate -= updated;
        }
    }
}

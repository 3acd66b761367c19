/*
 * Window display modes with explicit values 0 to 2, so reordering members keeps their numbers.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Sockets;
using Launcher.Core.Models;
using Newtonsoft.Json;

namespace Launcher.Core
{
    public enum WindowMode { Fullscreen = 0, Windowed = 1, Borderless = 2 }
}

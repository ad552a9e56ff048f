// Starts the app on the stand-in device (stubs/Android's Emulator) and runs its device loop on
// standard input: tap TEXT, bridge NAME [DATA], http STATUS, answer TEXT.
var device = new Android.Emulator();
device.Launch(typeof(ZalsaRia.Android.MainActivity).Assembly);
device.Run(System.Console.In, System.Console.Out);

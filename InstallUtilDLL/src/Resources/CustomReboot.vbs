' Custom reboot step: moves the task sequence on to its next reboot step group (variable
' RebootStep) and asks the task sequence engine to restart the computer, into the installed
' operating system (HD) or, with the argument WinPE, into the boot image.
Option Explicit
Dim fso, env, nextStep, target
Set fso = CreateObject("Scripting.FileSystemObject")
ExecuteGlobal fso.OpenTextFile(fso.BuildPath(fso.GetParentFolderName(WScript.ScriptFullName), "CoreUtils.vbs")).ReadAll()
Set env = GetTSEnvironment()
nextStep = 1
If env("RebootStep") <> "" Then nextStep = CInt(env("RebootStep")) + 1
target = "HD"
If WScript.Arguments.Count > 0 Then target = WScript.Arguments(0)
env("RebootStep") = CStr(nextStep)
env("SMSTSRebootRequested") = target
WriteLog "Reboot to " & target & ", next reboot step " & nextStep
WScript.Quit 0

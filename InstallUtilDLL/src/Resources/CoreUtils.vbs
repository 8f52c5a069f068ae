' Helpers shared by the suite's task-sequence scripts.

' The task sequence environment of the running task sequence.
Function GetTSEnvironment()
    Set GetTSEnvironment = CreateObject("Microsoft.SMS.TSEnvironment")
End Function

' Writes a line to the task sequence log folder (_SMSTSLogPath).
Sub WriteLog(message)
    Dim fso, logFile
    Set fso = CreateObject("Scripting.FileSystemObject")
    Set logFile = fso.OpenTextFile(GetTSEnvironment()("_SMSTSLogPath") & "\CustomReboot.log", 8, True)
    logFile.WriteLine Now & " " & message
    logFile.Close
End Sub

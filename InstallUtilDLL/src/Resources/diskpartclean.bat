@echo off
rem Cleans disk 0 before the task sequence partitions it anew.
echo select disk 0> "%TEMP%\diskpartclean.txt"
echo clean>> "%TEMP%\diskpartclean.txt"
diskpart /s "%TEMP%\diskpartclean.txt"
exit /b %ERRORLEVEL%

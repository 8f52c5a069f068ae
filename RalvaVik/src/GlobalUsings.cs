// Program, registryWriter and XmlJsonDocWriter name the ME record types as MeData.<Type>.
global using MeData = RalvaVik.DataAccess.MeData;

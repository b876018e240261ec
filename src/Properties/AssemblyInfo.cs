// log4net reads its configuration from web.config when the first logger is made.
[assembly: log4net.Config.XmlConfigurator]
